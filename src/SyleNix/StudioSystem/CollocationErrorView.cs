/*
 * Shows a list of items and lets the player either continue or buy them. OnShowErrorItems stores
 * the list, callback and data, rebuilds the visible elements from a reuse pool and shows the
 * panel; either button then hides it again. Continuing hands the stored data to the callback.
 * Buying sends the listed item ids to the quick-buy logic and does not call the callback.
 */
using UnityEngine;
using StaticData;
using System.Collections.Generic;

public class CollocationErrorView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_PreItemElement;
    [SerializeField]
    private Transform m_ErrorItemParent;

    public Callback<object> m_CallBack;
    private object m_Data;

    /// <summary>
    /// Shown elements. m_ItemElementPool holds hidden ones for reuse, so new element objects are
    /// created only when the pool runs out.
    /// </summary>
    private List<ItemElem> m_ItemElementList = new List<ItemElem>();
    private List<ItemElem> m_ItemElementPool = new List<ItemElem>();

    private List<BasicItem> m_ErrorList = new List<BasicItem>();

    public void OnShowErrorItems(List<BasicItem> infoList, Callback<object> callback, object data)
    {
        if (infoList == null)
            return;

        m_CallBack = callback;
        m_Data = data;
        // The caller's list is kept by reference and read later by OnBuyExpired.
        m_ErrorList = infoList;

        // Every shown element goes back to the pool before the new list is laid out. Each is moved
        // to the end of the sibling order and deactivated.
        while (m_ItemElementList.Count > 0)
        {
            ItemElem elem = m_ItemElementList[0];
            m_ItemElementList.RemoveAt(0);
            if (elem != null)
            {
                elem.transform.SetAsLastSibling();
                m_ItemElementPool.Add(elem);
                elem.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            ItemElem itemElem = null;
            if (m_ItemElementPool.Count > 0)
            {
                itemElem = m_ItemElementPool[0];
                m_ItemElementPool.RemoveAt(0);
            }
            else
            {
                // New elements are parented under m_ErrorItemParent with their local position,
                // rotation and scale reset.
                GameObject obj = Instantiate(m_PreItemElement) as GameObject;
                itemElem = obj.GetComponent<ItemElem>();
                itemElem.transform.SetParent(m_ErrorItemParent);
                RectTransform trans = itemElem.GetComponent<RectTransform>();
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
            }
            itemElem.IntiItemElem(infoList[i], null);
            itemElem.gameObject.SetActive(true);
            m_ItemElementList.Add(itemElem);
        }

        gameObject.SetActive(true);
    }

    public void OnUnBuyExpired()
    {
        gameObject.SetActive(false);
        if (m_CallBack != null)
        {
            m_CallBack(m_Data);
        }
    }

    public void OnBuyExpired()
    {
        gameObject.SetActive(false);
        // A null or empty list sends no purchase request.
        if (m_ErrorList != null && m_ErrorList.Count != 0)
        {
            List<int> itemList = new List<int>();
            for (int i = 0; i < m_ErrorList.Count; i++)
            {
                itemList.Add(m_ErrorList[i].m_nId);
            }
            ShoppingCartLogic.Instance.OnQuickBuyItemList(itemList);
        }
    }

    public void ReleaseItemAtlas()
    {
        if (m_ItemElementList != null)
        {
            for (int i = 0; i < m_ItemElementList.Count; i++)
            {
                ItemElem elem = m_ItemElementList[i];
                if (elem != null)
                {
                    // Only hides each listed element; the elements stay in m_ItemElementList.
                    elem.SetViewVisible(false);
                }
            }
        }
    }
}
