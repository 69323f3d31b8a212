/*
 * Lists every player in the wedding room as a guest entry and reuses entry objects between
 * refreshes. ShowGuests hides the status popup and moves all shown entries into a pool. It then
 * fills one entry per player from WeddingRoomLogic, taking pooled entries first and instantiating
 * the prefab only when the pool is empty. New entries are wired to the shared GuestStatusControl
 * and to this control through InitTemplate. IsShow follows whether this GameObject is enabled.
 */
using UnityEngine;
using Protocols;
using System.Collections.Generic;

public class GuestControl : MonoBehaviour
{
    [SerializeField]
    Transform m_ParentTrans;
    [SerializeField]
    GameObject m_WeddingGustPre;
    [SerializeField]
    GuestStatusControl m_GuestStatusControl;

    private bool m_IsShow = false;
    public bool IsShow
    {
        get { return m_IsShow; }
        set { m_IsShow = value; }
    }

    /// <summary>
    /// An entry sits in only one of these lists: the pool holds hidden, idle entries and the list
    /// holds shown ones in player order.
    /// </summary>
    List<WeddingGuestItem> m_WeddingGuestPool = new List<WeddingGuestItem>();
    List<WeddingGuestItem> m_WeddingGuestList = new List<WeddingGuestItem>();
    public void ShowGuests()
    {
        m_GuestStatusControl.gameObject.SetActive(false);
        List<WeddingRoomPlayer> playerList = WeddingRoomLogic.Instance.GetAllPlayer();

        while (m_WeddingGuestList.Count > 0)
        {
            WeddingGuestItem item = m_WeddingGuestList[0];
            m_WeddingGuestList.RemoveAt(0);
            item.HideSelf();
            // Moving each retired entry to the end of the parent, in list order, keeps the pool
            // front first among them, so reused entries show ahead of the hidden ones.
            item.transform.SetAsLastSibling();
            m_WeddingGuestPool.Add(item);
        }

        for (int i = 0; i < playerList.Count; ++i)
        {
            WeddingGuestItem item = null;
            if (m_WeddingGuestPool.Count > 0)
            {
                item = m_WeddingGuestPool[0];
                m_WeddingGuestPool.RemoveAt(0);
            }
            else
            {
                GameObject itemObj = GameObject.Instantiate(m_WeddingGustPre) as GameObject;
                item = itemObj.GetComponent<WeddingGuestItem>();

                item.InitTemplate(m_ParentTrans, m_GuestStatusControl, this);
            }

            item.RefreshData(playerList[i]);
            m_WeddingGuestList.Add(item);
        }

        gameObject.SetActive(true);
    }

    public void OnCloseGusetList()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        m_IsShow = true;
    }
    void OnDisable()
    {
        m_IsShow = false;
    }
}
