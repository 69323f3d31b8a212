/*
 * Shows or hides its list. Setting IsUnfloded always syncs the list's active state, and OnClick
 * flips it; the field starts false.
 */
using UnityEngine;

public class ListBox : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_List;

    private bool m_IsUnfloded = false;

    public bool IsUnfloded
    {
        get { return m_IsUnfloded; }
        set
        {
            m_IsUnfloded = value;
            m_List.gameObject.SetActive(value);
        }
    }

    public void OnClick()
    {
        IsUnfloded = !IsUnfloded;
    }
}
