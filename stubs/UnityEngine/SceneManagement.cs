// Stand-in for the Unity engine: scene loading over the scenes the host's part registers by name.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        /// <summary>Starts at 0; once the frame it was asked in ends, stands at 0.9 while activation is held.</summary>
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}
