// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loads the host's registered scenes at the end of the frame.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveRec);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            string name = Engine.SceneAt(sceneBuildIndex);
            if (name == null)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: not in the build order (Engine.SetBuildOrder).");
                return;
            }
            LoadScene(name, mode);
        }

        /// <summary>The switch happens at the end of the current frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName, mode);

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
