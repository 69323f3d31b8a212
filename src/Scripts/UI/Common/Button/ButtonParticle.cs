/*
 * Starts playing every assigned particle system when a pointer presses the object; nothing stops
 * them on release, and a null array is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonParticle : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    ParticleSystem[] m_PressedParticle;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_PressedParticle != null)
        {
            for (int i=0;i<m_PressedParticle.Length;i++)
            {
                ParticleSystem es = m_PressedParticle[i];
                es.Play();
            }
        }
    }
}
