/*
 * Window holding the dance seats. ShowView refreshes every seat before activating the window.
 * While enabled, the window refreshes all seats on the logic-side refresh event. It broadcasts the
 * guide as disabled when enabled and re-enables it when disabled, so the guide is off while the
 * window is open.
 */
using System;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WaitRoomSeatWnd : MonoBehaviour
{
    // 位置列表
    [SerializeField]
    private WaitRoomSeatItem[] m_HoleList;

    [SerializeField]
    private WaitRoomControl m_WaitRoomControl;

    public void ShowView()
    {
        RefreshDancePositionStatus();
        this.gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    private void RefreshDancePositionStatus()
    {
        for (int i = 0; i < m_HoleList.Length; i++)
        {
            m_HoleList[i].RefreshHole(m_WaitRoomControl);
        }
    }

    /// <summary>
    /// The listener added here is removed in OnDisable, so a hidden window gets no refreshes.
    /// </summary>
    private void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_WaitingRoom_RefreshDancePositionStatus", RefreshDancePositionStatus);
        EventManager.BroadcastU2UEvent("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_WaitingRoom_RefreshDancePositionStatus", RefreshDancePositionStatus);
        EventManager.BroadcastU2UEvent("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
