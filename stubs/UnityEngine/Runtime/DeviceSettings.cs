// Stand-in for Unity's UnityEngine.QualitySettings, SleepTimeout, TouchScreenKeyboard and TouchScreenKeyboardType: plain state.
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        /// <summary>
        /// These names are fixed and the level starts at 3, whereas in Unity both come from the
        /// project's quality settings.
        /// </summary>
        private static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int level = 3;

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    // The host plays the user: it edits text and sets done on TouchScreenKeyboard.current.
    public sealed class TouchScreenKeyboard
    {
        private TouchScreenKeyboard(string text, TouchScreenKeyboardType type)
        {
            this.text = text ?? string.Empty;
            active = true;
        }

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; set; }

        // Host side (not Unity API): the keyboard opened last.
        public static TouchScreenKeyboard current { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
        {
            current = new TouchScreenKeyboard(text, keyboardType);
            return current;
        }
    }
}
