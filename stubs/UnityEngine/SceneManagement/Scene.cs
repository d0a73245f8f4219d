// Stand-in for Unity's UnityEngine.SceneManagement.Scene and LoadSceneMode: a handle to a loaded scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        private readonly SceneRec rec;

        internal Scene(SceneRec rec)
        {
            this.rec = rec;
        }

        public string name => rec?.name;
        public int buildIndex => rec?.buildIndex ?? -1;
        public bool isLoaded => rec != null && rec.loaded;

        public bool IsValid() => rec != null;

        public override string ToString() => name;
    }
}
