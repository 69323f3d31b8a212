/*
 * A dropdown of alternative VIP cards. Init fills its slots by index, and ReFresh toggles
 * visibility using m_IsShowing, which Show and Hide keep in step.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using StaticData;

public class VipSelectItemGroup : MonoBehaviour
{
    [SerializeField]
    private VipSelectItem[] m_ItemList;
    private bool m_IsShowing;

    /// <summary>
    /// The list must not be longer than m_ItemList, and each id needs item static data, since Name
    /// is read with no null check.
    /// </summary>
    public void Init(List<int> list)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                StaticData.ItemStaticData sd = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(list[i]);
                m_ItemList[i].SetText(sd.Name);
                m_ItemList[i].id = sd.Id;
            }
        }
    }

    public void ReFresh()
    {
        // m_IsShowing starts false, so the first ReFresh shows the group.
        if (m_IsShowing)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void Hide()
    {
        m_IsShowing = false;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        m_IsShowing = true;
        gameObject.SetActive(true);
    }
}
