/*
 * Drives the couple-date activity window. On each show it reads the date status from the activity
 * data and shows either the invite panel or the clothes-selection panel. It returns to the world
 * window when the couple breaks up or divorces, or when the activity stops being open. The invite
 * panel and the intro popup are made from prefabs on first use and kept for reuse. Listeners are
 * added on enable and removed on disable with the same delegates, and the shared item detail view
 * is attached on show and freed on hide.
 */
using Protocols;
using UnityEngine;


public class CoupleDateControl : UIWindow
{
    [SerializeField] private InviteView m_InviteViewPrefab;
    [SerializeField] private SelectClothView m_SelectClothView;
    [SerializeField] private GameObject m_SystemDescriptionPre;

    private InviteView m_InviteView;
    private SystemIntro m_SystemIntro;
    /// <summary>
    /// Created on first access and then reused. The copy is parented to this window with zero
    /// anchored position and zero size delta, so its layout comes from the prefab's anchors.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get
        {
            if (m_SystemIntro == null)
            {
                GameObject go = (GameObject)Instantiate(m_SystemDescriptionPre);
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                RectTransform trans = go.GetComponent<RectTransform>();
                trans.anchoredPosition3D = Vector3.zero;
                trans.sizeDelta = Vector2.zero;
                m_SystemIntro = go.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }


    public void OnClickTipButton()
    {
        // Uses the key Activity_CoupleDailyActivity, while the tip button inside the invite panel
        // asks for Activity_CoupleDate; both texts appear in the same intro view.
        ShowSystemIntro(SystemTips.GetIntroContent("Activity_CoupleDailyActivity"));
    }

    public void ShowSystemIntro(string str)
    {
        SystemIntro.ShowView(str);
    }

    protected override void OnDoAwake()
    {
        // Runs once when the window awakes, so the clothes list is built from the config
        // dictionary a single time; RefreshView later only toggles and refreshes it.
        m_SelectClothView.InitUI(ActivityLogic.Instance.GetActivityData().CoupleDateClothesConfDic);
    }

    protected override void ReadyToShow(object uiData)
    {
        // The attach here is paired with Free in AlreadyHide; a show without a matching hide would
        // leave the shared view attached to this window.
        CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
        RefreshView();
    }

    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
    }

    protected override void OnDoEnable()
    {
        // Break-up and divorce share one handler. Each Add here needs the matching Remove in
        // OnDoDisable, or a hidden window would still react to these events.
        EventManager.AddL2UEventListener("L2U_CoupleDateActivityStatusNtf", OnHandleCoupleDateStatusNtf);
        EventManager.AddL2UEventListener("L2U_Couple_PlayerBreakUpCouple", OnHandleBreakUpCouple);
        EventManager.AddL2UEventListener("L2U_Couple_DivorceNtf", OnHandleBreakUpCouple);
        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleActivityListStateNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_CoupleDateActivityStatusNtf", OnHandleCoupleDateStatusNtf);
        EventManager.RemoveL2UEventListener("L2U_Couple_PlayerBreakUpCouple", OnHandleBreakUpCouple);
        EventManager.RemoveL2UEventListener("L2U_Couple_DivorceNtf", OnHandleBreakUpCouple);
        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleActivityListStateNtf);
    }

    //----------------Private region----------------
    private InviteView CheckInviteView()
    {
        // Built on first need and kept. InitTipAction wires the panel's tip button back to
        // ShowSystemIntro, so both popups use the same intro view.
        if (m_InviteView == null)
        {
            GameObject go = Instantiate(m_InviteViewPrefab.gameObject) as GameObject;
            m_InviteView = go.GetComponent<InviteView>();
            m_InviteView.InitTipAction(ShowSystemIntro);
            RectTransform trans = m_InviteView.gameObject.GetComponent<RectTransform>();
            trans.SetParent(transform);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.sizeDelta = Vector2.zero;
        }
        return m_InviteView;
    }

    private void OnHandleCoupleDateStatusNtf()
    {
        RefreshView();
    }

    private void OnHandleBreakUpCouple()
    {
        UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_CoupleDate);
    }

    private void OnHandleActivityListStateNtf()
    {
        PlayerActivityStatus playerActivityStatus = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(StaticData.ACTIVITY_TYPE.CoupleDate);
        // With no status entry for the date activity the window stays open; only a known status
        // other than OPENING sends the player back to the world window.
        if (playerActivityStatus == null)
        {
            return;
        }
        if (playerActivityStatus.activityStatus != ACTIVITY_STATUS_TYPE.OPENING)
        {
            UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_CoupleDate);
        }
    }

    //0初始界面(邀请) #、1队伍创建(选择时装)、2接到邀请等待、3受到邀请创建队伍、4开始选时装、5所有玩家选择时装，开场动画*****玩家只能是两人，1-5同一界面
    private void RefreshView()
    {
        // Maps each date status to one visible panel. Init and BeInvited show the invite panel,
        // passing true for the inviter side and false for the invitee side. Invited, Accepted and
        // DressUp show the clothes panel, which gets true only in DressUp. A status outside these
        // five cases changes nothing.
        switch (ActivityLogic.Instance.GetActivityData().CoupleDateData.Status)
        {
            case EDateStatus.DateStatusInit:
                m_SelectClothView.gameObject.SetActive(false);
                CheckInviteView().RefreshView(true);
                CheckInviteView().gameObject.SetActive(true);
                break;
            case EDateStatus.DateStatusInvited:
                m_SelectClothView.gameObject.SetActive(true);
                m_SelectClothView.RefreshView(false);
                CheckInviteView().gameObject.SetActive(false);
                break;
            case EDateStatus.DateStatusBeInvited:
                m_SelectClothView.gameObject.SetActive(false);
                CheckInviteView().RefreshView(false);
                CheckInviteView().gameObject.SetActive(true);
                break;
            case EDateStatus.DateStatusAccepted:
                m_SelectClothView.gameObject.SetActive(true);
                m_SelectClothView.RefreshView(false);
                CheckInviteView().gameObject.SetActive(false);
                break;
            case EDateStatus.DateStatusDressUp:
                m_SelectClothView.gameObject.SetActive(true);
                m_SelectClothView.RefreshView(true);
                CheckInviteView().gameObject.SetActive(false);
                break;
        }
    }

    //---------------UIButton Callback---------------
    public void OnClickQuitBtn()
    {
        UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_CoupleDate);
    }
}
