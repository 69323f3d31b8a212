/*
 * Dragging over this UI element turns TargetPlayer about its vertical axis; nothing happens while
 * no target is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FittingZoom : MonoBehaviour, IDragHandler
{
    [SerializeField]
    private float m_RotateSpeed = 0.5f;

    public GamePlayer TargetPlayer { get; set; }

    public void OnDrag(PointerEventData eventData)
    {
        if (TargetPlayer != null)
        {
            // Turns by -delta.x times m_RotateSpeed degrees, applied in the parent's space; for
            // example a 20 pixel drag at 0.5 gives -10 degrees about y.
            TargetPlayer.transform.localRotation = Quaternion.Euler(0f, -eventData.delta.x * m_RotateSpeed, 0f) * TargetPlayer.transform.localRotation;
        }
    }
}
