// Unity stand-in: Text (text, font; color from Graphic).

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public Font font { get; set; }
    }
}
