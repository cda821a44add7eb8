// Stand-in for UnityEngine.SceneManagement (scenes are builders registered by name through
// StandIn.RegisterScene) and UnityEngine.AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>While false the loaded scene waits (progress stays at 0.9).</summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Runtime.activeScene };

        /// <summary>The switch happens at the end of the frame: objects not kept are destroyed, then the scene is built.</summary>
        public static void LoadScene(string sceneName) => Queue(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName);

        static AsyncOperation Queue(string sceneName)
        {
            if (sceneName == null || !Runtime.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation { sceneName = sceneName };
            Runtime.loads.Add(op);
            return op;
        }
    }
}
