/*
 * Renderer, particle, physics and GUI types keep only settable properties and flags.
 */
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>
        /// Follows enabled here, unlike Unity, where it reports whether any camera renders the
        /// object.
        /// </summary>
        public bool isVisible => m_Enabled;
        public Bounds bounds { get; set; }
        public bool useLightProbes { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPlaying => m_Playing;
        public float duration { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;

        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Clear() { }
    }

    public sealed class CapsuleCollider : Component
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }
}
