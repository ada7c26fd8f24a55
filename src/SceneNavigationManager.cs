/*
 * Loads scenes by GameScene value and tracks the previous and current scene. LoadScene loads
 * m_sLoadingScene for GameScene.Loading and otherwise uses the name that the value's integer
 * selects in strScenes. LoadSceneAsync always uses strScenes and keeps the returned operation for
 * SceneAsyncOperation. Both methods move the current scene into m_eLastScene before switching.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigationManager : MonoBehaviour
{
    public GameScene m_eLastScene;
    public GameScene m_eCurrentScene;

    AsyncOperation m_pAsyncOperation;
    /// <summary>
    /// A GameScene's integer value indexes this array, so 0 loads MenuScene and 1 loads MainScene;
    /// any other index throws IndexOutOfRangeException.
    /// </summary>
    string[] strScenes = new string[] { "MenuScene", "MainScene" };
    public string m_sLoadingScene = string.Empty;
    static SceneNavigationManager m_instance = null;
    public static SceneNavigationManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public string sCurrentSceneName
    {
        get
        {
            // When the current scene is GameScene.Loading, this still indexes strScenes with that
            // value instead of returning m_sLoadingScene.
            return strScenes[(int)m_eCurrentScene];
        }
    }

    public AsyncOperation SceneAsyncOperation
    {
        get
        {
            return m_pAsyncOperation;
        }
    }
    // Use this for initialization
    void Start () {
        if(m_instance == null)
        {
            m_instance = this;
        }
        else if(m_instance != this)
        {
            Destroy(this.gameObject);
        }

        // Both fields start at Menu, so the first load records Menu as the last scene.
        m_eLastScene = GameScene.Menu;
        m_eCurrentScene = GameScene.Menu;
        DontDestroyOnLoad(this.gameObject);
    }
	
	public void LoadScene(GameScene eGameScene)
    {
        m_eLastScene = m_eCurrentScene;
        m_eCurrentScene = eGameScene;
        if(eGameScene == GameScene.Loading)
        {
            SceneManager.LoadScene(m_sLoadingScene);
        }
        else
        {
            SceneManager.LoadScene(strScenes[(int)eGameScene]);
        }
    }

    public AsyncOperation LoadSceneAsync(GameScene eGameScene, LoadSceneMode eMode = LoadSceneMode.Single, bool bIsAllowSceneActivate = false)
    {
        m_eLastScene = m_eCurrentScene;
        m_eCurrentScene = eGameScene;

        // There is no Loading branch here, so GameScene.Loading is also looked up in strScenes.
        m_pAsyncOperation = SceneManager.LoadSceneAsync(strScenes[(int)eGameScene], eMode);
        // With activation off, the load pauses at progress 0.9. The scene activates only after the
        // caller sets allowSceneActivation to true on the returned operation.
        m_pAsyncOperation.allowSceneActivation = bIsAllowSceneActivate;

        return m_pAsyncOperation;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
