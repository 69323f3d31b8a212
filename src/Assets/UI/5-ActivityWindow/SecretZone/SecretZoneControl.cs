/*
 * Hosts the secret zone activity window. On show it asks the server for the current state and
 * waits for the state notification, then hands each notification to SecretZoneView. Full state
 * notifications are held in m_SecretZoneStateNtf and applied through RefreshView, which the view
 * also calls once a draw ends, so a notification arriving mid-draw is applied later instead of
 * interrupting the cards. Listeners are tied to OnDoEnable and OnDoDisable; secondary
 * notifications, draw responses and bag updates go straight to the view.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using StaticData;

public class SecretZoneControl : UIWindow {
    [SerializeField] private SecretZoneView m_MainView;
    [SerializeField] private GameObject m_SystemInfoPreb;           // 系统说明预设体

    private PlayerActivitySecretZoneStateNtf m_SecretZoneStateNtf;

    private SystemIntro m_SystemInfo;
    /// <summary>
    /// Created on first access from the prefab and parented to this window with zero position and
    /// unit scale; a zero sizeDelta makes its rect exactly fill its anchors.
    /// </summary>
    private SystemIntro SystemInfo {
        get {
            if (m_SystemInfo == null) {
                GameObject infoObj = Instantiate(m_SystemInfoPreb) as GameObject;
                infoObj.transform.SetParent(transform);
                infoObj.transform.localPosition = Vector3.zero;
                infoObj.transform.localScale = Vector3.one;
                RectTransform rectTm = infoObj.GetComponent<RectTransform>();
                rectTm.anchoredPosition3D = Vector3.zero;
                rectTm.sizeDelta = Vector2.zero;
                m_SystemInfo = infoObj.GetComponent<SystemIntro>();
            }

            return m_SystemInfo;
        }
    }
    
    protected override void PrepareToShow(object uiData) {
        base.PrepareToShow(uiData);
        
        CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
        // Reading SystemInfo here also creates the intro panel on first show, so it already
        // exists, hidden, before the tip button is used.
        SystemInfo.HideView();
    }

    protected override void ReadyToShow(object uiData) {
        base.ReadyToShow(uiData);

        PlayerActivitySecretZoneOpenUIReq getStateReq = new PlayerActivitySecretZoneOpenUIReq();
        getStateReq.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SecretZone);
        ClientNet.SendMessage(getStateReq);
        // Blocks input until the state notification arrives; that notification reaches
        // OnHandlePlayerActivitySecretZoneStateNtf, which draws the view.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_State_Ntf);
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        CommonUI.Instance.ItemDetailView.Free();
        SystemInfo.HideView();
    }

    protected override void OnDoEnable() {
        base.OnDoEnable();
        EventManager.AddL2UEventListener<PlayerActivitySecretZoneStateNtf>("L2U_PlayerActivitySecretZoneStateNtf", OnHandlePlayerActivitySecretZoneStateNtf);
        EventManager.AddL2UEventListener<PlayerActivitySecretZoneState1Ntf>("L2U_PlayerActivitySecretZoneState1Ntf", OnHandlePlayerActivitySecretZoneState1Ntf);
        EventManager.AddL2UEventListener<List<int>, int, List<SecretZoneCard>>("L2U_PlayerActivitySecretZoneDrawRsp", OnHandleSecretZoneDrawRsp);
        EventManager.AddL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnHandleItemUpdateNtf);
    }

    protected override void OnDoDisable() {
        base.OnDoDisable();
        EventManager.RemoveL2UEventListener<PlayerActivitySecretZoneStateNtf>("L2U_PlayerActivitySecretZoneStateNtf", OnHandlePlayerActivitySecretZoneStateNtf);
        EventManager.RemoveL2UEventListener<PlayerActivitySecretZoneState1Ntf>("L2U_PlayerActivitySecretZoneState1Ntf", OnHandlePlayerActivitySecretZoneState1Ntf);
        EventManager.RemoveL2UEventListener<List<int>, int, List<SecretZoneCard>>("L2U_PlayerActivitySecretZoneDrawRsp", OnHandleSecretZoneDrawRsp);
        EventManager.RemoveL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnHandleItemUpdateNtf);
    }
    
    public void OnCloseBtnClick() {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_SecretZone);
    }

    public void RefreshView() {
        if (m_SecretZoneStateNtf == null) 
            return;

        m_MainView.ShowView(m_SecretZoneStateNtf, this);
        // Cleared after use so a second call, such as from RefreshDrawingStatus with nothing
        // pending, does not redraw with stale data.
        m_SecretZoneStateNtf = null;
    }

    public void OnClickTipButton() {
        SystemInfo.ShowView(SystemTips.GetIntroContent("Activity_SecretZone"));
    }
    
    private void OnHandlePlayerActivitySecretZoneStateNtf(PlayerActivitySecretZoneStateNtf ntf) {
        m_SecretZoneStateNtf = ntf;
        // While drawing, the notification is only stored; SecretZoneView.RefreshDrawingStatus
        // calls RefreshView once no card is still drawing.
        if (!m_MainView.IsDrawing) { // 抽奖刷新之后或者抽奖过程中, 不再刷新
            RefreshView();
        }
    }

    private void OnHandlePlayerActivitySecretZoneState1Ntf(PlayerActivitySecretZoneState1Ntf ntf) {
        m_MainView.ShowRecords(ntf.drawRecords);
        m_MainView.ShowBigRewards(ntf.rewardsPreview);
        m_MainView.ResetTime(ntf.resetTime);
    }

    private void OnHandleSecretZoneDrawRsp(List<int> cardList, int drawType, List<SecretZoneCard> cards) {
        m_MainView.OnDrawRsp(cardList, drawType, cards);
    }

    private void OnHandleItemUpdateNtf(List<GridItem> items) {
        // The item list itself is ignored; only the draw item count label is refreshed on bag
        // changes.
        m_MainView.RefreshItemCountText();
    }

}
