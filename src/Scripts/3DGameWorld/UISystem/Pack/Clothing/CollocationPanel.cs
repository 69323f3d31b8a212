/*
 * Displays a list of clothing items as a pool of item elements under a layout object, growing the
 * pool as needed and never destroying elements. ShowView stores the item list and click callback,
 * fills elements by index, hides surplus elements, scrolls the layout back to its origin and shows
 * the panel with its slide buttons. RefreshEquipStatus reads the list stored by ShowView and
 * updates equip flags on both the elements and the item data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollocationPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Layout;
    [SerializeField]
    private GameObject m_ItemElemPreb;

    //左右滑动的按钮
    [SerializeField]
    private GameObject m_Btns;

    private Action<ItemElem> m_ItemClickAction;
    private List<BasicItem> m_ItemDataList;
    /// <summary>
    /// Pool index i shows itemList[i] for every i below the current item count; later entries are
    /// hidden but kept for reuse.
    /// </summary>
    private readonly List<ItemElem> m_ItemElemList = new List<ItemElem>();

    public void ShowView(int colId, List<BasicItem> itemList, Action<ItemElem> itemClickAction)
    {
        CurrentCollocationId = colId;
        m_ItemClickAction = itemClickAction;
        // A null list behaves as empty, so every pooled element gets hidden.
        itemList = itemList ?? new List<BasicItem>();
        m_ItemDataList = itemList;
        var itemCount = itemList.Count;
        // Captured before new elements are added: with 5 pooled and 3 items, indices 3 and 4 are
        // hidden; with 3 pooled and 5 items, 2 are created and none hidden.
        var elemCount = m_ItemElemList.Count;
        CreateOrReuseItemElem(itemList);
        HideUselessItemElem(elemCount, itemCount);
        // Resets any scrolled offset so the new list starts at the beginning.
        m_Layout.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        SetViewVisible(true);
    }

    public void UnSelectAll()
    {
        for (var i = 0; i < m_ItemElemList.Count; i++)
        {
            m_ItemElemList[i].IsSelected = false;
        }
    }

    public int CurrentCollocationId { get; set; }

    /// <summary>
    /// 刷新材料装备状态
    /// </summary>
    /// <param name="player"></param>
    public void RefreshEquipStatus(GamePlayer player)
    {
        if (player != null)
        {
            for (var i = 0; i < m_ItemElemList.Count; i++)
            {
                var elem = m_ItemElemList[i];
                elem.IsEquiped = player.RoleFitting.IsOnCloth(elem.ItemData.ItemInfo);
            }
            for (var i = 0; i < m_ItemDataList.Count; i++)
            {
                var item = m_ItemDataList[i];
                item.m_IsEquiped = player.RoleFitting.IsOnCloth(item.ItemInfo);
            }
        }
    }

    public void ReleaseAtlas()
    {
        // Hides pooled elements only; the panel and buttons keep their state.
        for (var i = 0; i < m_ItemElemList.Count; i++)
        {
            m_ItemElemList[i].SetViewVisible(false);
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
        m_Btns.SetActive(flag);
    }

    public bool IsShowing()
    {
        return gameObject.activeSelf;
    }

    private void CreateOrReuseItemElem(List<BasicItem> itemList)
    {
        var existCount = m_ItemElemList.Count;
        for (var i = 0; i < itemList.Count; i++)
        {
            ItemElem elem;
            // Indices below the pool size reuse an element; the rest instantiate one.
            if (i < existCount)
            {
                //复用
                elem = m_ItemElemList[i];
            }
            else
            {
                //创建
                var go = (GameObject)Instantiate(m_ItemElemPreb);
                go.transform.SetParent(m_Layout.transform);
                // SetParent keeps world position by default, so local scale and position are reset
                // afterward.
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                elem = go.GetComponent<ItemElem>();
                m_ItemElemList.Add(elem);
            }
            if (elem != null)
            {
                elem.name = "ItemElement" + itemList[i].m_nId;
                elem.IntiItemElem(itemList[i], m_ItemClickAction);
                elem.SetViewVisible(true);
            }
        }
    }

    private void HideUselessItemElem(int elemCount, int itemCount)
    {
        if (itemCount < elemCount)
        {
            for (var i = itemCount; i < elemCount; i++)
            {
                var elem = m_ItemElemList[i];
                elem.SetViewVisible(false);
            }
        }
    }
}
