using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty host with a fresh persistentDataPath, and builds its objects as a scene holds them.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Reset();
        Host.Echo = false;
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "dh-tests", Guid.NewGuid().ToString("N"));
    }

    protected static GameObject Make(string sName, GameObject objParent = null, bool bActive = true)
    {
        GameObject obj = new GameObject(sName);
        if (objParent != null)
            obj.transform.SetParent(objParent.transform, false);
        obj.SetActive(bActive);
        return obj;
    }

    protected static T Make<T>(string sName, GameObject objParent = null) where T : Component
    {
        return Make(sName, objParent).AddComponent<T>();
    }

    /// <summary>
    /// An ImageLoading with a Button, and its loading and main Images as children.
    /// </summary>
    protected static ImageLoading MakeImageLoading(string sName, GameObject objParent = null, bool bActive = true)
    {
        GameObject obj = Make(sName, objParent, bActive);
        obj.AddComponent<Button>();
        ImageLoading pImage = obj.AddComponent<ImageLoading>();
        pImage.m_pImgLoading = Make<Image>(sName + "Loading", obj);
        pImage.m_pImgMain = Make<Image>(sName + "Main", obj);
        return pImage;
    }

    protected static SoundManager MakeSoundManager()
    {
        Make<UserStorage>("UserStorage");
        SoundManager pSound = Make<SoundManager>("SoundManager");
        pSound.m_pAudioSource = Make<AudioSource>("Sounds", pSound.gameObject);
        pSound.m_pMusicSource = Make<AudioSource>("Music", pSound.gameObject);
        pSound.m_listAudios.Add(new AudioClip { name = "Click" });
        pSound.m_listMusic.Add(new AudioClip { name = "Main" });
        return pSound;
    }
}
