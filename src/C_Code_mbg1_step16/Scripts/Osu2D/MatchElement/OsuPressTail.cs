/*
 * Swaps a tail image between two serialized sprites: the active one when ActiveTail gets true, the
 * inactive one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class OsuPressTail : MonoBehaviour
{
    [SerializeField]
    private Image m_TailImage;
    [SerializeField]
    private Sprite m_ActiveSprite;
    [SerializeField]
    private Sprite m_DeactiveSprite;

    public void ActiveTail(bool bActive)
    {
        m_TailImage.sprite = bActive ? m_ActiveSprite : m_DeactiveSprite;
    }
}
