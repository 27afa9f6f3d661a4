// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Text, Image (written for this
// project from Unity's public API; not Unity's code). Nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // No font is loaded: a full-width (CJK) character counts one font size wide, any other half of
        // it, and each line is one font size high. The text is laid out without wrapping.
        public float minWidth { get { return 0f; } }
        public float minHeight { get { return 0f; } }
        public float flexibleWidth { get { return -1f; } }
        public float flexibleHeight { get { return -1f; } }

        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (var line in m_Text.Split('\n'))
                {
                    float width = 0f;
                    foreach (var ch in line)
                    {
                        width += ch >= '\u2E80' ? m_FontSize : m_FontSize / 2f;
                    }
                    widest = Math.Max(widest, width);
                }
                return widest;
            }
        }

        public float preferredHeight
        {
            get { return m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * (float)m_FontSize; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
