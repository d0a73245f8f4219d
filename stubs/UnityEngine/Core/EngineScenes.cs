// Stand-in for Unity's scene loading: the host's scene and prefab tables, switching scenes at the end of a frame (part of Engine).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A scene instance (loaded or unloaded); Scene is a handle to one.</summary>
    internal sealed class SceneRec
    {
        public string name;
        public int buildIndex;
        public bool loaded = true;
    }

    public static partial class Engine
    {
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private static List<string> buildOrder = new List<string>();
        private static List<SceneRec> loadedScenes;
        private static SceneRec dontDestroy;
        private static SceneRec active;
        private static SceneRec building;
        private static (string name, LoadSceneMode mode)? pendingScene;
        private static int prefabDepth;
        private static List<GameObject> built = new List<GameObject>();

        static Engine()
        {
            ResetScenes();
        }

        private static void ResetScenes()
        {
            dontDestroy = new SceneRec { name = "DontDestroyOnLoad", buildIndex = -1 };
            // Until the first requested scene is switched in, the active scene is this unnamed one
            // with build index -1, and new objects go into it. A Unity player starts with the
            // first scene of the build list already loaded.
            active = new SceneRec { name = "", buildIndex = -1 };
            loadedScenes = new List<SceneRec> { dontDestroy, active };
            building = null;
            built.Clear();
            pendingScene = null;
            prefabDepth = 0;
        }

        /// <summary>Name of the active scene.</summary>
        public static string ActiveScene => active.name;

        internal static SceneRec ActiveRec => active;

        /// <summary>Where new GameObjects go: nowhere (an asset) while a prefab is built, else the scene being built or the active one.</summary>
        internal static SceneRec CreationScene => prefabDepth > 0 ? null : building ?? active;

        /// <summary>Scene names by build index (the GameScenes enum order).</summary>
        public static void SetBuildOrder(params string[] names) => buildOrder = new List<string>(names);

        /// <summary>The code that creates a scene's objects (and wires their references) when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        /// <summary>The code that fills a prefab's root GameObject; run once, on the first Resources.Load of that path.</summary>
        public static void RegisterPrefab(string resourcesPath, Action<GameObject> build) => prefabBuilders[resourcesPath] = build;

        internal static int BuildIndexOf(string name) => buildOrder.IndexOf(name);

        internal static string SceneAt(int index) => index >= 0 && index < buildOrder.Count ? buildOrder[index] : null;

        internal static void RequestScene(string name, LoadSceneMode mode) => pendingScene = (name, mode);

        internal static bool HasPrefab(string path) => prefabBuilders.ContainsKey(path);

        /// <summary>The prefab asset at a registered path, built on first use.</summary>
        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject root))
            {
                return root;
            }
            if (!prefabBuilders.TryGetValue(path, out Action<GameObject> build))
            {
                return null;
            }
            prefabDepth++;
            try
            {
                int slash = path.LastIndexOf('/');
                root = new GameObject(slash < 0 ? path : path.Substring(slash + 1));
                prefabs[path] = root;
                build(root);
                FillLeaves(root);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                prefabDepth--;
            }
            return root;
        }

        private static void SwitchScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            (string name, LoadSceneMode mode) = pendingScene.Value;
            pendingScene = null;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in all.ToArray())
                {
                    if (!go.destroyed && go.tf.parentTf == null && go.scene != dontDestroy)
                    {
                        DestroyNow(go);
                    }
                }
                foreach (SceneRec s in loadedScenes)
                {
                    s.loaded = s == dontDestroy;
                }
                loadedScenes.RemoveAll(s => !s.loaded);
            }
            SceneRec scene = new SceneRec { name = name, buildIndex = BuildIndexOf(name) };
            loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single)
            {
                active = scene;
            }
            building = scene;
            try
            {
                if (sceneBuilders.TryGetValue(name, out Action build))
                {
                    build();
                }
                else
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (Engine.RegisterScene).");
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = null;
            }
            List<GameObject> made = built;
            built = new List<GameObject>();
            foreach (GameObject go in made)
            {
                if (!go.destroyed)
                {
                    FillLeavesOf(go);
                }
            }
            foreach (GameObject root in Roots())
            {
                foreach (GameObject g in Subtree(root, true))
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.awoken)
                        {
                            Wake(mb);
                        }
                    }
                }
            }
            SceneManager.RaiseLoaded(new Scene(scene), mode);
        }
    }
}
