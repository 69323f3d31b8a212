namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        /// <summary>
        /// Unity measures font glyphs; this stub multiplies length by fontSize.
        /// </summary>
        public float preferredWidth => m_Text.Length * m_FontSize;
        public float preferredHeight => m_FontSize * m_LineSpacing * (1 + m_Text.Split('\n').Length - 1);
    }
}
