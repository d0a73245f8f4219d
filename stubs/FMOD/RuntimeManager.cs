// Stand-in for FMOD Studio's Unity integration (FMODUnity.RuntimeManager, FMOD.Studio.EventInstance): silent events that keep their state.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT
    }

    public class EventInstance
    {
        internal EventInstance(string path)
        {
            this.path = path;
            volume = 1f;
        }

        public string path { get; private set; }

        public float volume { get; private set; }

        public bool playing { get; private set; }

        public void setVolume(float volume)
        {
            this.volume = volume;
        }

        public void start()
        {
            playing = true;
            FMODUnity.RuntimeManager.Started(path);
        }

        public void stop(STOP_MODE mode)
        {
            playing = false;
        }

        // FMOD frees a released instance once it stops; a silent one holds nothing to free.
        public void release()
        {
        }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        // How many times each event path was started (for tests).
        public static readonly Dictionary<string, int> StartCounts = new Dictionary<string, int>();

        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            return new FMOD.Studio.EventInstance(path ?? string.Empty);
        }

        internal static void Started(string path)
        {
            int count;
            StartCounts.TryGetValue(path, out count);
            StartCounts[path] = count + 1;
        }
    }
}
