using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty host with a fresh persistentDataPath, and builds its objects as a scene holds them
/// (with the example's MenuScene). The cross-promotion server stand-in runs on a free loopback port.
/// </summary>
public abstract class HostTest
{
    static CrossPromotionServer s_pServer;

    protected HostTest()
    {
        Host.Reset();
        Host.Echo = false;
        Host.IsDebugBuild = true;
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "dh-tests", Guid.NewGuid().ToString("N"));
    }

    protected static CrossPromotionServer Server
    {
        get
        {
            if (s_pServer == null)
            {
                s_pServer = new CrossPromotionServer(FreePort());
                s_pServer.Start();
            }
            return s_pServer;
        }
    }

    protected static int FreePort()
    {
        TcpListener pListener = new TcpListener(IPAddress.Loopback, 0);
        pListener.Start();
        int nPort = ((IPEndPoint)pListener.LocalEndpoint).Port;
        pListener.Stop();
        return nPort;
    }

    /// <summary>
    /// Loads the menu scene against the server; pSetUp changes fields after Awake and before Start, as the
    /// Inspector's values would be.
    /// </summary>
    protected static DHCrossPromotion LaunchMenu(Action pSetUp = null, string sHostUrl = null)
    {
        Host.OpenScene("MenuScene", () => MenuScene.Build(sHostUrl ?? Server.Url));
        if (pSetUp != null)
            pSetUp();
        return DHCrossPromotion.Instance;
    }

    protected static bool RunUntilDataReady()
    {
        return Host.RunUntil(() => DHCrossPromotion.Instance.m_bIsDataReady);
    }
}
