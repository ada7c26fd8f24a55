// Stand-in for the cross-promotion server: a small HTTP server on loopback over data.json beside it.
// project/get?id&apikey answers the project (a non-200 code with msg for an unknown id or a wrong key),
// get_app?platform&cat_id (0 for every category) or &app_ids=1,2 answers the app list, analytics/send_log keeps
// and prints the posted form, and images/ serves the blank placeholder images that the apps link to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public class CrossPromotionServer
{
    static readonly string[] s_arrImageKeys = { "icon", "img_feature", "img_interstitial_portrait", "img_interstitial_landscape" };

    HttpListener m_pListener = new HttpListener();
    JsonObject m_pData;
    string m_sFolder;

    /// <summary>
    /// Every form posted to analytics/send_log, oldest first.
    /// </summary>
    public List<Dictionary<string, string>> m_listLogs = new List<Dictionary<string, string>>();

    public string Url { get; private set; }

    public CrossPromotionServer(int nPort, string sFolder = null)
    {
        m_sFolder = sFolder ?? AppContext.BaseDirectory;
        m_pData = JsonNode.Parse(File.ReadAllText(Path.Combine(m_sFolder, "data.json"))).AsObject();
        Url = "http://127.0.0.1:" + nPort + "/";
        m_pListener.Prefixes.Add(Url);
    }

    public static void Main(string[] args)
    {
        CrossPromotionServer pServer = new CrossPromotionServer(args.Length > 0 ? int.Parse(args[0]) : 5080);
        pServer.Start();
        Console.WriteLine("Cross-promotion server stand-in listening at " + pServer.Url);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        m_pListener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        m_pListener.Close();
    }

    async Task Serve()
    {
        while (m_pListener.IsListening)
        {
            HttpListenerContext pContext;
            try
            {
                pContext = await m_pListener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(pContext);
            }
            catch (Exception e)
            {
                Console.WriteLine("Server: " + e.Message);
                Send(pContext, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    void Answer(HttpListenerContext pContext)
    {
        HttpListenerRequest pRequest = pContext.Request;
        string sPath = pRequest.Url.AbsolutePath;
        Console.WriteLine("Server: " + pRequest.HttpMethod + " " + pRequest.Url.PathAndQuery);

        string sJson = null;
        if (sPath.EndsWith("/project/get"))
        {
            sJson = GetProject(pRequest.QueryString["id"], pRequest.QueryString["apikey"]);
        }
        else if (sPath.EndsWith("/get_app"))
        {
            sJson = GetApps(pRequest.QueryString["cat_id"], pRequest.QueryString["app_ids"]);
        }
        else if (sPath.EndsWith("/analytics/send_log"))
        {
            string sForm = new StreamReader(pRequest.InputStream).ReadToEnd();
            Dictionary<string, string> dicForm = sForm.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Split('=', 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
            lock (m_listLogs)
                m_listLogs.Add(dicForm);
            Console.WriteLine("Server: log " + string.Join(", ", dicForm.Select(p => p.Key + "=" + p.Value)));
            sJson = Reply(200, "Log saved");
        }

        string sImage = Path.Combine(m_sFolder, "images", Path.GetFileName(sPath));
        if (sJson != null)
            Send(pContext, 200, "application/json", Encoding.UTF8.GetBytes(sJson));
        else if (sPath.Contains("/images/") && File.Exists(sImage))
            Send(pContext, 200, "image/png", File.ReadAllBytes(sImage));
        else
            Send(pContext, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
    }

    static string Reply(int nCode, string sMessage)
    {
        return new JsonObject { ["code"] = nCode, ["msg"] = sMessage }.ToJsonString();
    }

    /// <summary>
    /// The project without its key; adsData goes as a JSON string inside the JSON.
    /// </summary>
    string GetProject(string sID, string sAPIKey)
    {
        JsonObject pProject = m_pData["projects"].AsArray().Select(p => p.AsObject()).FirstOrDefault(p => (string)p["id"] == sID);
        if (pProject == null)
            return Reply(404, "Project " + sID + " not found");
        if ((string)pProject["apikey"] != sAPIKey)
            return Reply(401, "Invalid API key");

        JsonObject pData = new JsonObject();
        foreach (KeyValuePair<string, JsonNode> pair in pProject.Where(p => p.Key != "apikey"))
            pData[pair.Key] = pair.Key == "adsData" ? JsonValue.Create(pair.Value.ToJsonString()) : pair.Value.DeepClone();
        return new JsonObject { ["code"] = 200, ["data"] = pData }.ToJsonString();
    }

    /// <summary>
    /// The apps with the given ids, else of the category (0 for all), their image links made absolute.
    /// </summary>
    string GetApps(string sCategoryID, string sAppIDs)
    {
        IEnumerable<JsonNode> listApps = m_pData["apps"].AsArray();
        long nCategoryID;
        if (sAppIDs != null)
        {
            List<string> listIDs = sAppIDs.Split(',').Select(s => s.Trim()).ToList();
            listApps = listApps.Where(a => listIDs.Contains(a["id"].ToString()));
        }
        else if (long.TryParse(sCategoryID, out nCategoryID) && nCategoryID != 0)
        {
            listApps = listApps.Where(a => (long)a["cat_id"] == nCategoryID);
        }

        JsonArray arrApps = new JsonArray();
        foreach (JsonNode pApp in listApps)
        {
            JsonObject pCopy = pApp.DeepClone().AsObject();
            foreach (string sKey in s_arrImageKeys)
                pCopy[sKey] = Url + (string)pCopy[sKey];
            arrApps.Add(pCopy);
        }
        return arrApps.ToJsonString();
    }

    static void Send(HttpListenerContext pContext, int nStatus, string sType, byte[] arrBody)
    {
        pContext.Response.StatusCode = nStatus;
        pContext.Response.ContentType = sType;
        pContext.Response.ContentLength64 = arrBody.Length;
        pContext.Response.OutputStream.Write(arrBody, 0, arrBody.Length);
        pContext.Response.Close();
    }
}
