// Stand-in for Unity's UnityEngine.UI.Text: the string and size a label shows.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string textValue = string.Empty;

        // Null reads back as an empty string.
        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? string.Empty; }
        }

        public int fontSize { get; set; } = 14;
    }
}
