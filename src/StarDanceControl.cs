/*
 * Runs the star dance activity window: opening it attaches the shared item detail view and
 * refreshes the main view, and buttons send ranking or exchange requests or open other windows.
 * Replies and notifications arrive as events registered only while the window is enabled, and each
 * one is routed to a panel. The intro, ranking and exchange panels are created lazily from prefabs
 * under this window and then reused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarDanceControl : UIWindow 
{
    [SerializeField]
    private GameObject m_RankPreb;
    [SerializeField]
    private GameObject m_ExgViewPreb;
    [SerializeField]
    private StarDanceView m_StarDanceView;
    [SerializeField]
    private GameObject m_SystemDescriptionPre;

    SystemIntro m_SystemIntro;
    StarDanceRankView m_RankView;
    StarDanceExgView m_ExgView;

    /// <summary>
    /// Instantiated from m_SystemDescriptionPre on first access and placed at the window origin at
    /// scale one. AlreadyHide goes through this property, so hiding the window creates the intro
    /// panel if it never existed.
    /// </summary>
    SystemIntro SystemIntro
    {
        get
        {
            if (m_SystemIntro == null)
            {
                var tempGo = Object.Instantiate(m_SystemDescriptionPre) as GameObject;
                tempGo.transform.SetParent(transform);
                tempGo.transform.localPosition = Vector3.zero;
                tempGo.transform.localScale = Vector3.one;
                var rectTrans = tempGo.GetComponent<RectTransform>();
                rectTrans.anchoredPosition3D = Vector3.zero;
                rectTrans.sizeDelta = Vector2.zero;
                m_SystemIntro = tempGo.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }

    /// <summary>
    /// Like SystemIntro, created once from m_RankPreb under this window and then reused.
    /// </summary>
    StarDanceRankView RankView
    {
        get
        {
            if (m_RankView == null)
            {
                var go = Object.Instantiate(m_RankPreb) as GameObject;
                go.transform.SetParent(transform);
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_RankView = go.GetComponent<StarDanceRankView>();
            }
            return m_RankView;
        }
    }
    public StarDanceExgView ExgView
    {
        get
        {
            if (m_ExgView == null)
            {
                var go = Object.Instantiate(m_ExgViewPreb) as GameObject;
                go.transform.SetParent(transform);
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_ExgView = go.GetComponent<StarDanceExgView>();
            }
            return m_ExgView;
        }
    }

    /// <summary>
    /// Attaches the shared item detail view to this window before the first refresh; AlreadyHide
    /// frees it again.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
        RefreshView();
    }

    protected override void AlreadyHide()
    {
        this.SystemIntro.HideView();
        CommonUI.Instance.ItemDetailView.Free();
    }

    #region 按钮点击
    public void OnCloseBtnClick()
    {
        // Switches back to the current scene's window, passing UI_StarDance as the third argument.
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_StarDance);
    }
    public void OnJoinGuildBtnClick()
    {
        UIManager.ShowUISync(EWndID.UI_GuildLobby, null, EWndID.UI_StarDance);
    }
    /// <summary>
    /// The reply arrives as L2U_PlayerActivityStarDanceListRsp and is shown by OnHandleGetRankRsp.
    /// </summary>
    public void OnRankBtnClick()
    {
        var req = new PlayerActivityStarDanceListReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.StarDance);
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_List_Rsp);
    }

    /// <summary>
    /// Sends the same request as StarDanceBar; the listener in this window shows this window's own
    /// ExgView with the reply.
    /// </summary>
    public void OnExchangeBtnClick()
    {
        var rep = new PlayerActivityStarDanceOpenExchangeUIReq();
        rep.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.StarDance);
        ClientNet.SendMessage(rep);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Rsp);
    }

    public void OnInfoBtnClick()
    {
        ShowSyetemView(SystemTips.GetIntroContent("Activity_StarDance"));
    }

    #endregion 按钮点击

    private void ShowSyetemView(string content)
    {
        this.SystemIntro.ShowView(content);
    }
    void RefreshView()
    {
        m_StarDanceView.RefreshView();
    }

    #region 事件处理
    /// <summary>
    /// Listeners exist only while the window is enabled, and OnDoDisable removes each one with
    /// matching type arguments. Both the star dance notification and the activity list state
    /// notification trigger a full refresh.
    /// </summary>
    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener<List<StarLightRankingInfo>, bool>(
            "L2U_PlayerActivityStarDanceListRsp", OnHandleGetRankRsp);
        EventManager.AddL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHandleGetStarDanceNtf);
        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetStarDanceNtf);
        EventManager.AddL2UEventListener<PlayerActivityStarDanceOpenExchangeUIRsp>(
            "L2U_PlayerActivityStarDanceOpenExgUIRsp", OnHandleOpenExgUiRsp);
        EventManager.AddL2UEventListener<PlayerActivityStarDanceListClaimRewardRsp>(
            "L2U_PlayerActivityStarDanceClaimRewardRsp", OnHandleClaimRewardRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_HasGroupNtf", OnHandleHasGroupNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<List<StarLightRankingInfo>, bool>(
            "L2U_PlayerActivityStarDanceListRsp", OnHandleGetRankRsp);
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHandleGetStarDanceNtf);
        EventManager.RemoveL2UEventListener<PlayerActivityStarDanceOpenExchangeUIRsp>(
            "L2U_PlayerActivityStarDanceOpenExgUIRsp", OnHandleOpenExgUiRsp);
        EventManager.RemoveL2UEventListener<PlayerActivityStarDanceListClaimRewardRsp>(
            "L2U_PlayerActivityStarDanceClaimRewardRsp", OnHandleClaimRewardRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_HasGroupNtf", OnHandleHasGroupNtf);
        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetStarDanceNtf);
    }
    private void OnHandleGetRankRsp(List<StarLightRankingInfo> rankList, bool hasReward)
    {
        // Passes ShowSyetemView as a callback, so the rank view can show intro text through this
        // window's SystemIntro panel.
        RankView.ShowView(rankList, hasReward, ShowSyetemView);
    }

    private void OnHandleGetStarDanceNtf()
    {
        RefreshView();
    }

    private void OnHandleOpenExgUiRsp(PlayerActivityStarDanceOpenExchangeUIRsp rsp)
    {
        ExgView.ShowView(rsp.itemList, rsp.starLightList, rsp.starLightEmptyTime);
    }

    private void OnHandleClaimRewardRsp(PlayerActivityStarDanceListClaimRewardRsp rsp)
    {
        // Only arg 1 shows the reward view. It uses m_RankView directly rather than the RankView
        // property, so it relies on an earlier ranking response having created the view.
        if (rsp.arg == 1)
        {
            m_RankView.ShowRewardView(rsp.rank, rsp.danceGroupName, rsp.rewards);
        }
    }

    private void OnHandleHasGroupNtf()
    {
        // A dance-group notification only updates the guild button state instead of refreshing the
        // whole view.
        m_StarDanceView.RefreshGuildBtnStatus();
    }
    #endregion 事件处理
}
