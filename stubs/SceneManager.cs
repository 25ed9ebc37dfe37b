// Stand-in for Unity's SceneManager, Scene and AsyncOperation (not the engine): scenes are builders the host registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");

        public static Scene GetActiveScene() { return active; }

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Loop.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation(sceneName);
            Loop.operations.Add(operation);
            return operation;
        }
    }
}

namespace UnityEngine
{
    // Progress rises over a few frames to 0.9; the scene loads once allowSceneActivation is true.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string scene;
        internal bool done;

        internal AsyncOperation(string scene) { this.scene = scene; }

        public float progress { get; private set; }
        public bool isDone { get { return done; } }
        public bool allowSceneActivation { get; set; } = true;

        internal void Tick()
        {
            if (done) return;
            if (progress < 0.9f) progress = Mathf.Min(0.9f, progress + 0.3f);
            else if (allowSceneActivation)
            {
                progress = 1;
                done = true;
                Loop.operations.Remove(this);
                Loop.LoadNow(scene);
            }
        }
    }
}
