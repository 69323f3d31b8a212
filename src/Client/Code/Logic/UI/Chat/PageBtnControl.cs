/*
 * Page button indicator. Setting IsOn to true shows m_ImageOn and hides m_ImageOff, and false does
 * the reverse, so exactly one of the two images is active after each set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageBtnControl : MonoBehaviour
{
    [SerializeField]
    private Image m_ImageOn;

    [SerializeField]
    private Image m_ImageOff;

    private bool m_IsOn;
    public bool IsOn
    {
        get { return m_IsOn; }
        set
        {
            m_IsOn = value;
            if (m_IsOn == true)
            {
                m_ImageOn.gameObject.SetActive(true);
                m_ImageOff.gameObject.SetActive(false);
            }
            else
            {
                m_ImageOn.gameObject.SetActive(false);
                m_ImageOff.gameObject.SetActive(true);
            }
        }
    }
}
