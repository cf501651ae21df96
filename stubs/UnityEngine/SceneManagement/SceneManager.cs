// Unity stand-in: scenes. The scenes' art is not here: a loaded scene is empty and its objects appear as
// placeholders through GameObject.Find. Loading happens at the end of a frame and destroys every object not
// marked DontDestroyOnLoad; LoadSceneAsync reaches progress 0.9 after a frame and loads on a later frame once
// allowSceneActivation is true.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";
        static string pending;
        static AsyncOperation pendingOperation;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) { pending = sceneName; pendingOperation = null; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return pendingOperation = new AsyncOperation();
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            if (pendingOperation != null)
            {
                if (pendingOperation.progress < 0.9f) { pendingOperation.progress = 0.9f; return; }
                if (!pendingOperation.allowSceneActivation) return;
            }
            string name = pending;
            AsyncOperation operation = pendingOperation;
            pending = null;
            pendingOperation = null;
            foreach (GameObject go in Engine.SceneObjects().Where(go => go.transform.parent == null && !go.dontDestroyOnLoad).ToArray())
                Object.DestroyNow(go);
            Placeholders.SceneLoaded();
            active = name;
            operation?.Complete();
        }

        internal static void Reset() { active = ""; pending = null; pendingOperation = null; }
    }
}
