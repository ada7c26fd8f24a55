// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): loads are carried out by
// StandIn.Host at the end of the frame; an async load waits there until allowSceneActivation is true.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.QueueLoad(new AsyncOperation { m_sScene = sceneName });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation pOperation = new AsyncOperation { m_sScene = sceneName, m_bIsAdditive = mode == LoadSceneMode.Additive };
            Host.QueueLoad(pOperation);
            return pOperation;
        }
    }
}
