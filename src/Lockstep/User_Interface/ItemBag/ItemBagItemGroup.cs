/*
 * Shows a list of bag items as a pool of ItemElem views under m_Layout. Elements are created only
 * when the pool must grow, reused by index on later calls, and hidden rather than destroyed when
 * the list shrinks. Equip state and atlas release act on every pooled element, hidden or not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemBagItemGroup : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Layout;
    [SerializeField]
    private GameObject m_ItemElemPreb;

    private Action<ItemElem> m_ItemClickAction;
    private List<BasicItem> m_ItemDataList = new List<BasicItem>();
    /// <summary>
    /// Only grows, so its count is the largest number of items shown at once.
    /// </summary>
    private readonly List<ItemElem> m_ItemElemList = new List<ItemElem>();

    public List<ItemElem> ItemElemList
    {
        get { return m_ItemElemList; }
    }

    public void ShowView(List<BasicItem> itemList, Action<ItemElem> itemClickAction)
    {
        m_ItemClickAction = itemClickAction;
        // A null list counts as empty, which hides every element.
        m_ItemDataList = itemList ?? new List<BasicItem>();
        for (int i = 0; i < m_ItemDataList.Count; i++)
        {
            ItemElem elem;
            if (i < m_ItemElemList.Count)
            {
                elem = m_ItemElemList[i];
            }
            else
            {
                GameObject go = (GameObject)Instantiate(m_ItemElemPreb);
                // The new element is placed under the layout, and its scale and position are reset
                // after parenting.
                go.transform.SetParent(m_Layout.transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                elem = go.GetComponent<ItemElem>();
                m_ItemElemList.Add(elem);
            }
            // Named by item id; for example, id 305 gives ItemElement305.
            elem.name = "ItemElement" + m_ItemDataList[i].m_nId;
            elem.IntiItemElem(m_ItemDataList[i], m_ItemClickAction);
            elem.SetViewVisible(true);
        }
        // For example, with 5 pooled elements and 3 items, elements 0 to 2 are reused and 3 and 4
        // are hidden.
        for (int i = m_ItemDataList.Count; i < m_ItemElemList.Count; i++)
        {
            m_ItemElemList[i].SetViewVisible(false);
        }
        // Moves the layout back to its start position for the new list.
        m_Layout.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        SetViewVisible(true);
    }

    public void UnSelectAll()
    {
        for (int i = 0; i < m_ItemElemList.Count; i++)
        {
            m_ItemElemList[i].IsSelected = false;
        }
    }

    public void RefreshEquipStatus(GamePlayer player)
    {
        if (player != null)
        {
            for (int i = 0; i < m_ItemElemList.Count; i++)
            {
                ItemElem elem = m_ItemElemList[i];
                // Hidden elements still hold their last item, so they are updated too; elements
                // never given data are skipped.
                if (elem.ItemData != null)
                {
                    elem.IsEquiped = player.RoleFitting.IsOnCloth(elem.ItemData.ItemInfo);
                }
            }
            // The data list is updated as well, so the item data agrees with the views; a null
            // player changes nothing.
            for (int i = 0; i < m_ItemDataList.Count; i++)
            {
                BasicItem item = m_ItemDataList[i];
                item.m_IsEquiped = player.RoleFitting.IsOnCloth(item.ItemInfo);
            }
        }
    }

    public void ReleaseAtlas()
    {
        for (int i = 0; i < m_ItemElemList.Count; i++)
        {
            m_ItemElemList[i].ReleaseAtlas();
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
