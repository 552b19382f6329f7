// A plain stand-in for the Unity engine, which can't be had here: scenes are built by the host
// from what it registered; a load completes on the next frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; }

        internal Scene(string name) { this.name = name; }
    }

    public sealed class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.LoadSceneAsync(sceneName);
            return new AsyncOperation();
        }
    }
}
