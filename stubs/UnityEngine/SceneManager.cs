// Stand-in for Unity's UnityEngine.SceneManagement. Scenes hold no content: the host builds a scene's objects in its sceneLoaded handler.
// As in Unity, LoadScene does not load at once: the load happens at the end of the current frame (when called between
// frames, at the end of the next Step). Then every root object not kept by DontDestroyOnLoad is destroyed, the scene becomes
// active and sceneLoaded is raised; objects built there get Awake/OnEnable at once and Start on the next frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene("");
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject g in EngineLoop.Roots())
                if (!g.keepOnLoad && !g.destroyed) g.DestroyNow();
            active = new Scene(name);
            if (sceneLoaded != null)
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                    try { handler(active, LoadSceneMode.Single); } catch (System.Exception e) { EngineLoop.Report(e); }
        }

        internal static void ResetState()
        {
            active = new Scene("");
            pending = null;
            sceneLoaded = null;
        }
    }
}
