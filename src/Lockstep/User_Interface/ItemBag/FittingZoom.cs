using UnityEngine;
using UnityEngine.EventSystems;

public class FittingZoom : MonoBehaviour, IDragHandler, IScrollHandler
{
    [SerializeField]
    private float m_RotateSpeed = 0.5f;
    [SerializeField]
    private float m_ZoomSpeed = 0.1f;
    [SerializeField]
    private float m_MinScale = 1f;
    [SerializeField]
    private float m_MaxScale = 1.5f;

    private GamePlayer m_TargetPlayer;

    public GamePlayer TargetPlayer
    {
        get { return m_TargetPlayer; }
        set
        {
            m_TargetPlayer = value;
            if (m_TargetPlayer != null)
            {
                m_TargetPlayer.transform.localScale = Vector3.one * m_MinScale;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_TargetPlayer != null)
        {
            m_TargetPlayer.transform.Rotate(0f, -eventData.delta.x * m_RotateSpeed, 0f);
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        if (m_TargetPlayer != null)
        {
            float scale = Mathf.Clamp(m_TargetPlayer.transform.localScale.x + eventData.scrollDelta.y * m_ZoomSpeed, m_MinScale, m_MaxScale);
            m_TargetPlayer.transform.localScale = Vector3.one * scale;
        }
    }
}
