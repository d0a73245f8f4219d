// Stand-in for Unity's UnityEngine.Gizmos and IMGUI types (GUI, GUIContent, GUISkin, GUIStyle, GUIUtility): state only, nothing drawn.
namespace UnityEngine
{
    public sealed class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public sealed class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            // Only fontSize is copied, whereas Unity's copy constructor takes every setting of the
            // other style.
            if (other != null)
            {
                fontSize = other.fontSize;
            }
        }

        /// <summary>
        /// Starts at 12, whereas a new Unity GUIStyle has 0, meaning the font's own size.
        /// </summary>
        public int fontSize { get; set; } = 12;

        // Rough text extent: 0.6 em per character, 1.3 em per line.
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content != null && content.text != null ? content.text : string.Empty;
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Mathf.Max(longest, line.Length);
            }
            return new Vector2(longest * fontSize * 0.6f, lines.Length * fontSize * 1.3f);
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        private GUIStyle labelStyle;

        public GUIStyle label
        {
            get { return labelStyle ?? (labelStyle = new GUIStyle()); }
            set { labelStyle = value; }
        }
    }

    public class GUI
    {
        private static GUISkin skinValue;

        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public static GUISkin skin
        {
            get { return skinValue ?? (skinValue = new GUISkin()); }
            set { skinValue = value; }
        }

        public static void Label(Rect position, GUIContent content)
        {
        }
    }

    public class GUIUtility
    {
        // No GUI groups or matrices here, so GUI points are screen points.
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            return guiPoint;
        }
    }
}
