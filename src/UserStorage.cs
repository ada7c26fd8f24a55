/*
 * Keeps player settings and counters in PlayerPrefs behind a singleton that survives scene loads.
 * Awake gives Instance to the first object and then loads settings, which counts this launch.
 * LoadData and SaveData handle the fixed fields. The generic SaveData<T> and GetData<T> store int,
 * string or bool values under any key, and saves are also kept as strings in m_dicUserData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserStorage : MonoBehaviour
{
    public bool m_bUseSound = true;
    public bool m_bUseMusic = true;

    public int m_nBestScore;
    public int m_nOpenAppCount;
    public Dictionary<string, string> m_dicUserData;

    static UserStorage m_instance = null;
    public static UserStorage Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        // if the _instance of the singleton is not set, set it!
        if (m_instance == null)
        {
            m_instance = this;
        }
        // if there is already an instance and its not me, destroy me!
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        m_dicUserData = new Dictionary<string, string>();
        LoadData();
    }

    public void LoadData()
    {
        // Missing keys read as 0, so music starts off until the first-launch branch below turns it
        // on; a missing sound key reads as on.
        m_nBestScore = PlayerPrefs.GetInt("m_nBestScore");
        m_bUseMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bUseMusic"));
        m_bUseSound = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bUseSound", 1));
        m_nOpenAppCount = PlayerPrefs.GetInt("m_nOpenAppCount");

        // The launch count rises only in memory; it reaches PlayerPrefs on the first launch below
        // or at the next SaveData call.
        m_nOpenAppCount += 1;
        // On first launch (stored count 0), music and sound are turned on and saved at once.
        if (m_nOpenAppCount == 1)
        {
            m_bUseMusic = true;
            m_bUseSound = true;
            SaveData();
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("m_nBestScore", m_nBestScore);
        PlayerPrefs.SetInt("m_bUseMusic", System.Convert.ToInt32(m_bUseMusic));
        PlayerPrefs.SetInt("m_bUseSound", System.Convert.ToInt32(m_bUseSound));
        PlayerPrefs.SetInt("m_nOpenAppCount", m_nOpenAppCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only int, string and bool reach PlayerPrefs, with bools stored as 1 or 0. Any other type is
    /// kept only as ToString text in m_dicUserData, though PlayerPrefs.Save still runs.
    /// </summary>
    public void SaveData<T>(string sKey, T pValue)
    {
        m_dicUserData[sKey] = pValue.ToString();
        System.Type type = typeof(T);

        if (type == typeof(Int32))
        {
            PlayerPrefs.SetInt(sKey, System.Convert.ToInt32(pValue));
        }
        else if (type == typeof(string))
        {
            PlayerPrefs.SetString(sKey, System.Convert.ToString(pValue));
        }
        else if (type == typeof(bool))
        {
            PlayerPrefs.SetInt(sKey, System.Convert.ToInt32(pValue));
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads only PlayerPrefs, never m_dicUserData. A stored bool 1 comes back true, missing keys
    /// give PlayerPrefs defaults, and other types return default(T).
    /// </summary>
    public T GetData<T>(string sKey)
    {
        T pResult = default(T);
        System.Type type = typeof(T);
        if (type == typeof(Int32))
        {
            pResult = (T)(System.Convert.ChangeType(PlayerPrefs.GetInt(sKey), typeof(T)));
        }
        else if (type == typeof(string))
        {
            pResult = (T)(System.Convert.ChangeType(PlayerPrefs.GetString(sKey), typeof(T)));
        }
        else if (type == typeof(bool))
        {
            pResult = (T)(System.Convert.ChangeType(PlayerPrefs.GetInt(sKey), typeof(T)));
        }
        return pResult;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
