namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas p = t.gameObject.GetComponentNoGrow(typeof(Canvas)) as Canvas;
                    if (p != null)
                    {
                        c = p;
                    }
                }
                return c;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        private float m_Alpha = 1f;
        private Color m_Color = Color.white;

        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public void SetColor(Color color) { m_Color = color; }
        /// <summary>
        /// Unity's Clear drops the renderer's mesh; here it does nothing.
        /// </summary>
        public void Clear() { }
    }
}
