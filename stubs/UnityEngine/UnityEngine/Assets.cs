namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public Bounds bounds { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private byte[] m_Data;

        internal Texture2D() { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        /// <summary>
        /// Keeps the bytes without decoding, so width and height stay as they were; Unity decodes
        /// and resizes to the image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            m_Data = data;
            return data != null && data.Length > 0;
        }

        /// <summary>
        /// Returns the bytes given to LoadImage unchanged, else a fixed eight-byte array; Unity
        /// encodes the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() => m_Data ?? new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        /// <summary>
        /// Copies nothing; Unity reads from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => new RenderTexture(width, height, depthBuffer, format);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing) => new RenderTexture(width, height, depthBuffer, format);
        public bool Create() => true;
        public void Release() { }
    }

    public class Material : Object
    {
        internal Material() { }

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source?.shader; mainTexture = source?.mainTexture; color = source != null ? source.color : Color.white; }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;

        public void SetTexture(string name, Texture value) { }
        /// <summary>
        /// The property name is ignored and SetTexture stores nothing, so this always gives
        /// mainTexture.
        /// </summary>
        public Texture GetTexture(string name) => mainTexture;
        public void SetColor(string name, Color value) { }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name, m_IsPlaceholder = true };
        public static void WarmupAllShaders() { }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; } = new Material();

        public void RequestCharactersInTexture(string characters) { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2
    }
}
