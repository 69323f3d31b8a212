/*
 * Tweens the object's scale toward a pressed target on pointer down and a released target on
 * pointer up. Both targets are computed at Start from the scale at that time, with z kept.
 * Disabling calls TweenScale.Deactive for the object and then puts the original scale back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    float m_DownDuration = 0.1f;
    [SerializeField]
    float m_UpDuration = 0.1f;
    [SerializeField]
    Vector2 m_DownScale = Vector2.one;
    [SerializeField]
    Vector2 m_UpScale = Vector2.one;

    Vector3 m_OriScale = Vector3.one;
    Vector3 m_TarDownScale = Vector3.one;
    Vector3 m_TarUpScale = Vector3.one;

    private void Start()
    {
        m_OriScale = transform.localScale;
        // Example: an original scale of (2, 2, 1) and m_DownScale (0.9, 0.9) give (1.8, 1.8, 1).
        m_TarDownScale = new Vector3(m_DownScale.x * m_OriScale.x, m_DownScale.y * m_OriScale.y, m_OriScale.z);
        m_TarUpScale = new Vector3(m_UpScale.x * m_OriScale.x, m_UpScale.y * m_OriScale.y, m_OriScale.z);
    }

    private void OnDisable()
    {
        TweenScale.Deactive(gameObject);
        transform.localScale = m_OriScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TweenScale.Tween(gameObject, m_TarDownScale, EaseType.Linear, LoopType.None, m_DownDuration);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TweenScale.Tween(gameObject, m_TarUpScale, EaseType.Linear, LoopType.None, m_UpDuration);
    }
}
