/*
 * Drives the activity center panel: it picks which activity group and activity to show, has the
 * tab group build its tabs, and swaps in the matching detail panel when a tab is selected.
 * ShowView and SelectGroupType step the tab group's enumerators by hand, one frame per step, and
 * only then make the panel visible. Selection comes back through OnSelectActivity. For
 * item-exchange and discount-buy activities it sends a request, and the detail is shown when the
 * response event arrives. Event and network listeners registered while enabled re-render the
 * current detail or rebuild the tabs, and a set of guide steps draws highlight overlays on top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivityContent : MonoBehaviour
{
    [SerializeField]
    private ActivityDetailBase[]    m_ActivityDetailList;  
    [SerializeField]
    private ActivityTabGroup        m_TabGroup;

    [SerializeField]
    private GameObject              m_BG;
    [SerializeField]
    private RectTransform           m_CloseBtn;
    [SerializeField]
    private GameObject              m_SystemInfoPreb;

    [SerializeField]
    private UnityEngine.UI.Toggle[] m_ActivityGroupToggles;

    /// <summary>
    /// Guards RegisterEvents and UnRegisterEvents so the listeners are added only once, even though
    /// registration is called from OnEnable, ShowView and SelectGroupType.
    /// </summary>
    private bool                    m_IsEventsRegistered  = false;
    /// <summary>
    /// Last id passed to OnSelectActivity; RefreshView and the response handlers read it. It stays
    /// 0 until something is selected.
    /// </summary>
    private int                     m_SelectedActivityId  = 0;
    /// <summary>
    /// Detail panel last shown by ShowActivityDetailView; the tip button and the guide read its
    /// type. It stays null until a detail has been shown.
    /// </summary>
    private ActivityDetailBase      m_CurDetailBase       = null;

    private SystemIntro SystemIntro
    {
        get
        {
            // Built from m_SystemInfoPreb on first access and parented under this panel with zero
            // offset; a zero size delta makes it fill its anchor rectangle.
            if (m_SystemIntro == null)
            {
                GameObject go = GameObject.Instantiate(m_SystemInfoPreb) as GameObject;
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                RectTransform rt = go.GetComponent<RectTransform>();
                rt.anchoredPosition3D = Vector3.zero;
                rt.sizeDelta = Vector2.zero;
                m_SystemIntro = go.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }
    private SystemIntro m_SystemIntro;
    public void OnClickTipButton()
    {
        // The intro key is "Activity_" plus the enum name of the current detail's type.
        // m_CurDetailBase is read without a null check, so a detail must have been shown first.
        SystemIntro.ShowView(SystemTips.GetIntroContent("Activity_" + m_CurDetailBase.ActivityType.ToString()));
    }

    /// <summary>
    /// Shows the group that selectedActivity belongs to. If the id is among that group's showable
    /// activities it becomes the selection; otherwise the tab group falls back to the first
    /// activity in the list. Both paths set the group toggles first.
    /// </summary>
    public IEnumerator ShowView(int selectedActivity)
    {
        RegisterEvents();

        ActivityGroupType curType =
            ActivityLogic.Instance.GetActivityData().GetActivityGroupType(selectedActivity);
        List<Protocols.PlayerActivityStatus> activityInfoList =
            ActivityLogic.Instance.GetActivityData().GetActivitiesCanShowInCenter(curType);            

        bool canShow = false;
        for(int i=0; i< activityInfoList.Count; i++)
        {
            if (activityInfoList[i].activityId == selectedActivity)
            {
                canShow = true;
                break;
            }
        }

        if(canShow)
        {
            ChangeToggleState(curType);
            IEnumerator itor = m_TabGroup.ShowView(selectedActivity, activityInfoList);
            // The inner enumerator is stepped by hand, waiting one frame per step; the values it
            // yields are not passed on.
            while (itor.MoveNext())
                yield return null;
        }
        else
        {
            ChangeToggleState(curType);
            IEnumerator itor = m_TabGroup.ShowView(activityInfoList);
            while (itor.MoveNext())
                yield return null;
        }

        // The panel is only activated after the tabs are built.
        SetViewVisible(true);

        #region Guide
        // ShowGuide is registered for this step in OnEnable.
        GuideData.Instance.Trigger(EGuideStep.SevenDayTarget_TitleDesc);
        #endregion
    }

    /// <summary>
    /// Switches to a whole group, which selects its first showable activity; the toggles are set
    /// before the tabs load.
    /// </summary>
    public IEnumerator SelectGroupType(ActivityGroupType type)
    {
        ChangeToggleState(type);

        RegisterEvents();

        List<Protocols.PlayerActivityStatus> activityInfoList =
            ActivityLogic.Instance.GetActivityData().GetActivitiesCanShowInCenter(type);
        IEnumerator itor = m_TabGroup.ShowView(activityInfoList);
        while (itor.MoveNext())
            yield return null;

        SetViewVisible(true);
    }

    /// <summary>
    /// 刷新当前活动中心界面
    /// </summary>
    public void RefreshView()
    {            
        // Rebuilds the current group. The last selected activity stays selected if it is still
        // showable; otherwise the group's first activity is selected.
        StartCoroutine(ShowView(m_SelectedActivityId));
    }

    /// <summary>
    /// Called back by the tab group whenever a tab is selected. The two request-based types send a
    /// request and show nothing yet. Their detail appears in the response handlers below, which
    /// only act if the same id is still selected.
    /// </summary>
    public void OnSelectActivity(int activityId, StaticData.ACTIVITY_TYPE activityType)
    {
        m_SelectedActivityId = activityId;
        
        switch (activityType)
        {
            case StaticData.ACTIVITY_TYPE.ItemExchange:
                Protocols.PlayerGetActivityItemExchangeReq itemExchangeActivityReq =
                    new Protocols.PlayerGetActivityItemExchangeReq();
                itemExchangeActivityReq.activityID = activityId;
                ClientNet.SendMessage(itemExchangeActivityReq);
                break;
            case StaticData.ACTIVITY_TYPE.DiscountBuy:
                Protocols.PlayerGetActivityDiscountBuyReq discountBuyActivityReq =
                    new Protocols.PlayerGetActivityDiscountBuyReq();
                discountBuyActivityReq.activityID = activityId;
                ClientNet.SendMessage(discountBuyActivityReq);
                break;
            default:
                ShowActivityDetailView(activityType, activityId);
                break;
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
        // Hiding also closes the intro panel and any guide overlay. Reading SystemIntro here
        // creates the intro panel if it was never opened.
        if (!flag)
        {
            SystemIntro.HideView();
            HideGuide();
        }
    }

    public void OnCloseBtnClick()
    {
        // The guide is reset to the quest-menu step when the seven-day quest is completed, and
        // otherwise to the step that opens the activity center. In the world scene the world
        // camera is reset before the scene's own window is shown.
        if (QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.SevenDayTarget) == Protocols.AcceptedQuestStatus.Completed)
        {
            GuideData.Instance.ResetNextStep(EGuideStep.Quest_CompleteTaskMenu);
        }
        else
        {
            GuideData.Instance.ResetNextStep(EGuideStep.SevenDayTarget_ClickAC);
        }
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD)
        {
            WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.ResetCamera(EWndID.UI_World, true);
            }
        }

        SetViewVisible(false);
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_ActivityCenter);
    }

    #region Handle button event

    public void OnClickLimitActivityToggle(UnityEngine.UI.Toggle toggle)
    {
        // Reacts only when the toggle turns on and the panel is active, so a toggle switching off,
        // or one changed while the panel is hidden, loads nothing.
        if (toggle.isOn && gameObject.activeSelf)
        {
            StartCoroutine(ShowView(ActivityGroupType.Limit));
        }
    }

    public void OnClickDailyActivityToggle(UnityEngine.UI.Toggle toggle)
    {
        if (toggle.isOn && gameObject.activeSelf)
        {
            StartCoroutine(ShowView(ActivityGroupType.Daily));
        }
    }
    #endregion

    #region Private methods


    /// <summary>
    /// Loads a group with its first activity selected and leaves the toggles as they are. With no
    /// showable activities every detail panel is hidden, because no selection will replace them.
    /// </summary>
    private IEnumerator ShowView(ActivityGroupType type)
    {
        RegisterEvents();

        List<Protocols.PlayerActivityStatus> activityInfoList =
            ActivityLogic.Instance.GetActivityData().GetActivitiesCanShowInCenter(type);

        if (activityInfoList == null ||
            activityInfoList.Count <= 0)
        {
            HideAllActivityDetailView();
        }

        IEnumerator itor = m_TabGroup.ShowView(activityInfoList);
        while (itor.MoveNext())
            yield return null;
    }

    /// <summary>
    /// The toggle array is indexed by the enum's integer values, so it must have slots at Limit and
    /// Daily. A type that is neither turns both toggles off.
    /// </summary>
    private void ChangeToggleState(ActivityGroupType type)
    {
        m_ActivityGroupToggles[(int)ActivityGroupType.Limit].isOn = type == ActivityGroupType.Limit;
        m_ActivityGroupToggles[(int)ActivityGroupType.Daily].isOn = type == ActivityGroupType.Daily;
    }

    /// <summary>
    /// Shows the detail panel whose type matches and hides all others. If two panels share the
    /// type, the later one becomes current. If none matches, all are hidden and m_CurDetailBase
    /// keeps its previous value.
    /// </summary>
    private void ShowActivityDetailView(StaticData.ACTIVITY_TYPE activityType, int activityId)
    {
        if(m_ActivityDetailList != null)
        {
            for (int i=0; i<m_ActivityDetailList.Length; ++i)
            {
                ActivityDetailBase detail = m_ActivityDetailList[i];
                if (activityType == detail.ActivityType)
                {
                    detail.ShowView(activityId);
                    // Asks the shown panel to scroll back to its top; the base implementation does
                    // nothing.
                    detail.BackToTop();
                    m_CurDetailBase = detail;
                }
                else
                {
                    detail.SetViewVisible(false);
                }                
            }
        }
    }

    private void HideAllActivityDetailView()
    {
        if (m_ActivityDetailList != null)
        {
            for (int i=0; i<m_ActivityDetailList.Length; ++i)
            {
                m_ActivityDetailList[i].SetViewVisible(false);
            }
        }
    }

    #endregion

    #region Event handler
    void OnEnable()
    {
        #region Guide
        // Registers ShowGuide for the three seven-day-target guide steps, then the event and
        // network listeners.
        GuideData.Instance.RegisterResponse(EGuideStep.SevenDayTarget_TitleDesc, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SevenDayTarget_ClickRewardBtn, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SevenDayTarget_ACClose, ShowGuide);
        #endregion

        RegisterEvents();
        RegistLogicMsg();
    }

    void OnDisable()
    {
        UnRegisterEvents();
        UnRegisterLogicMsg();
    }

    #region Client msg

    private void RegisterEvents()
    {
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;
            EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);
            EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", OnHandlePlayerActivityAvailableRewardsNtf);            
            EventManager.AddL2UEventListener("L2U _Activity_PlayerGetActivityGoodsExchangeRsp", OnHandlePlayerGetActivityGoodsExchangeRsp);
            EventManager.AddL2UEventListener("L2U_PlayerGetActivityDiscountBuyRsp", OnHandlePlayerGetActivityDiscountBuyRsp);
        }
    }

    private void UnRegisterEvents()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);
            EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", OnHandlePlayerActivityAvailableRewardsNtf);
            EventManager.RemoveL2UEventListener("L2U _Activity_PlayerGetActivityGoodsExchangeRsp", OnHandlePlayerGetActivityGoodsExchangeRsp);
            EventManager.RemoveL2UEventListener("L2U_PlayerGetActivityDiscountBuyRsp", OnHandlePlayerGetActivityDiscountBuyRsp);
        }
    }

    private void RegistLogicMsg()
    {
        NetMsgDispatcher.RegistMsgProcesser((ushort)Protocols.ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, OnRefreshData);
    }

    private void UnRegisterLogicMsg()
    {
        NetMsgDispatcher.UnregistMsgProcesser((ushort)Protocols.ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, OnRefreshData);
    }

    /// <summary>
    /// Runs on every player-attribute notification while enabled, and re-renders the discount-buy
    /// detail when that is the selected activity.
    /// </summary>
    private void OnRefreshData(Protocols.Protocol netMsg)
    {
        if (ActivityLogic.Instance.GetActivityData().GetActivityTypeById(m_SelectedActivityId) == StaticData.ACTIVITY_TYPE.DiscountBuy)
        {
            ShowActivityDetailView(StaticData.ACTIVITY_TYPE.DiscountBuy, m_SelectedActivityId);
        }
    }

    private void OnHandlePlayerGetActivityDiscountBuyRsp()
    {
        // Response to the discount-buy request sent from OnSelectActivity. The detail is shown
        // only if the selected activity is still a discount-buy one.
        if(ActivityLogic.Instance.GetActivityData().GetActivityTypeById(m_SelectedActivityId)== StaticData.ACTIVITY_TYPE.DiscountBuy)
        {
            ShowActivityDetailView(StaticData.ACTIVITY_TYPE.DiscountBuy, m_SelectedActivityId);
        }
    }

    private void OnHandlePlayerGetActivityGoodsExchangeRsp()
    {
        if (ActivityLogic.Instance.GetActivityData().GetActivityTypeById(m_SelectedActivityId) == StaticData.ACTIVITY_TYPE.ItemExchange)
        {
            ShowActivityDetailView(StaticData.ACTIVITY_TYPE.ItemExchange, m_SelectedActivityId);
        }
    }

    /// <summary>
    /// A change in the activity list rebuilds the tabs through RefreshView.
    /// </summary>
    private void OnHandlePlayerActivityListStateNtf()
    {
        RefreshView();
    }

    /// <summary>
    /// Reward changes only update the red dots on visible tabs, without a rebuild.
    /// </summary>
    private void OnHandlePlayerActivityAvailableRewardsNtf()
    {
        m_TabGroup.RefreshAvailableRewardStatus();
    }
    #endregion

    #region Guide

    /// <summary>
    /// Only the seven-day target panel's scroll rect is touched; any other detail is left as is.
    /// </summary>
    private void SetScrollRectEnabled(bool b)
    {
        if (m_CurDetailBase != null)
        {
            ActivityDetail7DaysTarget detail = m_CurDetailBase as ActivityDetail7DaysTarget;
            if (detail != null)
            {
                detail.m_ScrollRect.enabled = b;
            }
        }
    }
    private void ShowGuide()
    {
        // The scroll list is frozen while a guide overlay is drawn, and HideGuide unfreezes it.
        if (isActiveAndEnabled)
        {
            SetScrollRectEnabled(false);
            StartCoroutine(DrawGuide());
        }
    }

    private void HideGuide()
    {
        SetScrollRectEnabled(true);
        // The shared guide is freed only when it is active and parented under this panel, so an
        // overlay owned by another window stays.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf &&
            CommonUI.Instance.CommonGuide.transform.parent == transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    private IEnumerator DrawGuide()
    {
        // Waits one frame, then chooses what to highlight from the guide's current step.
        yield return null;
        if (GuideData.Instance.CurrentStep == EGuideStep.SevenDayTarget_TitleDesc && m_CurDetailBase != null && m_CurDetailBase.ActivityType == StaticData.ACTIVITY_TYPE.SevenDayTarget)
        {
            ActivityDetail7DaysTarget detail7DaysTarget = m_CurDetailBase as ActivityDetail7DaysTarget;
            // The title step highlights the description of the first seven-day element, so Elems
            // must not be empty.
            RectTransform titleDesc = detail7DaysTarget.Elems[0].GetDesc();

            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[]{
            new GuidePosData(titleDesc.position, titleDesc.rect)
        }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SevenDayTarget_ClickRewardBtn && m_CurDetailBase != null && m_CurDetailBase.ActivityType == StaticData.ACTIVITY_TYPE.SevenDayTarget)
        {
            ActivityDetail7DaysTarget detail7DaysTarget = m_CurDetailBase as ActivityDetail7DaysTarget;
            UnityEngine.UI.Button btn = detail7DaysTarget.Elems[0].GetReceiveBtn();
            RectTransform btnTransform = btn.gameObject.GetComponent<RectTransform>();

            // The reward-button step highlights the button only while the player can press it;
            // otherwise the overlay is removed.
            if (btn.interactable)
            {
                CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[]{
                new GuidePosData(btnTransform.position, btnTransform.rect)
            }, true);
            }
            else
            {
                HideGuide();
            }
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SevenDayTarget_ACClose)
        {
            // The close step highlights the close button whichever detail is shown.
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[]{
            new GuidePosData(m_CloseBtn.position, m_CloseBtn.rect)
        }, true);
        }
    }
    #endregion
    #endregion
}
