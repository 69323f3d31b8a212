namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>
        /// Null without a sprite, where Unity falls back to the material's texture or a white
        /// texture.
        /// </summary>
        public Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
        public float preferredWidth => m_Sprite != null ? m_Sprite.rect.width : 0f;
        public float preferredHeight => m_Sprite != null ? m_Sprite.rect.height : 0f;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Texture mainTexture => m_Texture;
    }
}
