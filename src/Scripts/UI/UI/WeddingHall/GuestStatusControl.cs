/*
 * Shows a popup of status choices next to a clicked guest entry and sends the chosen status to the
 * server. OnShowStatusList recycles status items through a pool and a shown list, as the guest
 * list does. It then remembers the guest, moves the popup anchor to the dock and shows itself. A
 * GuestStatusItem click calls SelectStatus, which sends a request only when the status really
 * changes and then hides the popup. OnDisable clears the remembered guest, so it lasts only while
 * the popup is open.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Collections.Generic;

public class GuestStatusControl : MonoBehaviour
{
    [SerializeField] GameObject m_PreWeddingStatusItem;
    [SerializeField] Transform m_PosTransform;
    [SerializeField] HorizontalLayoutGroup m_StatusListHLG;
    [SerializeField] WeddingRoomControl m_WeddingRoomControl;

    private WeddingGuestItem m_CurGuestItem;

    List<GuestStatusItem> m_StatusPool = new List<GuestStatusItem>();
    List<GuestStatusItem> m_StatusList = new List<GuestStatusItem>();

    public void OnShowStatusList(List<EWeddingScenePlayerStatus> statusList, Transform dock, WeddingGuestItem guestItem)
    {
        while (m_StatusList.Count > 0)
        {
            GuestStatusItem item = m_StatusList[0];
            m_StatusList.RemoveAt(0);
            item.HideSelf();
            item.transform.SetAsLastSibling();
            m_StatusPool.Add(item);
        }

        for (int i = 0; i < statusList.Count; ++i)
        {
            GuestStatusItem item = null;
            if (m_StatusPool.Count > 0)
            {
                item = m_StatusPool[0];
                m_StatusPool.RemoveAt(0);
            }
            else
            {
                GameObject itemObj = GameObject.Instantiate(m_PreWeddingStatusItem) as GameObject;
                item = itemObj.GetComponent<GuestStatusItem>();

                item.InitTemplate(m_StatusListHLG.transform, this);
            }

            item.RefreshData(statusList[i]);
            m_StatusList.Add(item);
        }
        m_CurGuestItem = guestItem;
        // InverseTransformPoint converts the dock's world position into this object's local space,
        // so the anchor lines up with the clicked entry.
        m_PosTransform.localPosition = transform.InverseTransformPoint(dock.position);
        gameObject.SetActive(true);
    }

    public void SelectStatus(EWeddingScenePlayerStatus status)
    {
        // Choosing the status the guest already has sends nothing and only closes the popup.
        if (m_CurGuestItem.PlayerInfo != null && m_CurGuestItem.PlayerInfo.m_PlayerStatus != status)
        {
            SceneLogic.Instance.PlayerChangeStatusReq(m_CurGuestItem.PlayerInfo.m_RoleId, (int)status, true);
        }
        gameObject.SetActive(false);
    }

    public void OnHideSelf()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        m_CurGuestItem = null;
    }
}
