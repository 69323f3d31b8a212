/*
 * One badge toggle in a list. m_BadgeId identifies the badge, SetBadgeState turns the toggle on
 * and shows the equipped marker, and ClearBadgeState hides only the marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class DGBadgeTogglElem : MonoBehaviour {

    [SerializeField]
    Image m_EquiedBadge;
    [SerializeField]
    Toggle m_BadgeToggle;

    public int m_BadgeId;

    private bool m_IsEquiedBadge;

    /// <summary>
    /// Plain flag; neither state method reads or changes it.
    /// </summary>
    public bool IsEquiedBadge
    {
        get
        {
            return m_IsEquiedBadge;
        }
        set
        {
            m_IsEquiedBadge = value;
        }
    }

    public void SetBadgeState()
    {
        m_BadgeToggle.isOn = true;
        m_EquiedBadge.enabled = true;
    }

    public void ClearBadgeState()
    {
        m_EquiedBadge.enabled = false;
    }
}
