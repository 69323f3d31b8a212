/*
 * Runs the player's own guild window: four tabs (members, activity, notes, applications) plus
 * pop-up boxes, each built from a prefab the first time its property is read and kept for reuse.
 * Buttons send requests through ClientNet using the player's DanceGroupId, and the visible tab
 * changes only when the matching L2U response event arrives; that handler sets TabType and fills
 * the view. OnDoEnable registers every event handler and OnDoDisable removes the same set, while
 * ReadyToShow attaches shared CommonUI panels and requests the first member page, and AlreadyHide
 * detaches them. State shared across handlers is TabType, m_MemberInfo (the member last clicked,
 * used later by the appoint and kick actions) and the two pagination components captured when the
 * notes and applied views are built.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overrides the four UIWindow hooks ReadyToShow, AlreadyHide, OnDoEnable and OnDoDisable, and
/// exposes public button callbacks.
/// </summary>
public class MyGuildControl : UIWindow
{
    /// <summary>
    /// Besides picking the visible tab, the member name is used in OnClickGuildManual to build an
    /// intro key, so renaming a member changes which text is looked up (Activity gives
    /// "Guild_Activity").
    /// </summary>
    private enum EMyGuildTabType
    {
        /// <summary>
        /// Default value of m_TabType until ReadyToShow assigns MemberInfo; the TabType setter has
        /// no case for it, so assigning None only stores the value and leaves every view as it was.
        /// </summary>
        None,
        Activity,
        MemberInfo,
        AppliedInfo,
        NotesInfo
    }
    
    /// <summary>
    /// Inspector-assigned prefabs; each is instantiated by its lazy property below when the cached
    /// reference is null.
    /// </summary>
    [SerializeField] private GameObject m_ModifyBadgeBoxPreb;
    [SerializeField] private GameObject m_DGMemberSelectPreb;
    [SerializeField] private GameObject m_AppointJobBoxPreb;
    [SerializeField] private GameObject m_ModifyJobNameBoxPreb;
    [SerializeField] private GameObject m_WeekProsperousBoxPreb;
    [SerializeField] private GameObject m_DGMissionBoxPreb;
    [SerializeField] private GameObject m_DanceGroupDoodleBoxPreb;
    [SerializeField] private GameObject m_DGPayForItemBoxPreb;
    [SerializeField] private GameObject m_PlayerDGDonateResBoxPreb;
    /// <summary>
    /// Scene-assigned guild header view, not built lazily; every tab case of TabType turns it on,
    /// and several response handlers call InitGuildInfo on it to redraw.
    /// </summary>
    [SerializeField] private MyGuildInfoView m_MyGuildInfoView;
    /// <summary>
    /// Banner shown while a dismissal countdown runs; ReadyToShow, the dismiss response and the
    /// countdown notification all show it with a time value, and the cancel and dismissed paths
    /// hide it.
    /// </summary>
    [SerializeField] private DisMissDGNotify m_DismissDGNotify;
    /// <summary>
    /// The tab button for the current tab is made non-interactable by the TabType setter and the
    /// other three are re-enabled, so these four must stay assigned.
    /// </summary>
    [SerializeField] private Button m_MembersBtn;
    [SerializeField] private Button m_ActivityBtn;
    [SerializeField] private Button m_NotesBtn;
    [SerializeField] private Button m_ApplicationBtn;

    [SerializeField] private GameObject m_ContentGroup;
    /// <summary>
    /// Tab content prefabs; the member, notes, applied and activity views are parented under
    /// m_TableUIParent, whereas the mall view is parented to this window.
    /// </summary>
    [SerializeField] private GameObject m_GuildMemberPreb;
    [SerializeField] private GameObject m_DGNotesInfoPreb;
    [SerializeField] private GameObject m_DGAppliedInfoPreb;
    [SerializeField] private GameObject m_MyGuildMallViewPreb;

    [SerializeField] private GameObject m_GuildActivityViewPreb;
    [SerializeField] private GameObject m_DanceGroupSignInBoxPreb;
    [SerializeField] private GameObject m_DGSignInRewardBoxPreb;

    /// <summary>
    /// Two sizes of system description popup, used by OnClickGuildManual (big) and by the fixed-key
    /// intro handlers and the activity view callback (small).
    /// </summary>
    [SerializeField] private GameObject m_SystemDescriptionBigPre;
    [SerializeField] private GameObject m_SystemDescriptionSmallPre;
    [SerializeField] private GameObject m_GuildEnvelopePreb;

    [SerializeField] private GameObject m_GBBoxPreb;

    [SerializeField] private Transform m_ItemTipsAttachedPoint;
    /// <summary>
    /// Parent for the tab content views; pop-up boxes are parented to this window's own transform
    /// instead.
    /// </summary>
    [SerializeField] private Transform m_TableUIParent;
    /// <summary>
    /// Objects hidden while the guild mall is open: OnHandleGetDGMallInfoRsp turns each off and
    /// OnGuildMallClose turns each back on.
    /// </summary>
    [SerializeField] private GameObject[] m_NotMallObjects;

    /// <summary>
    /// Member last clicked in OnMemberClick, never the player's own entry; read later by
    /// OnAppintJobButton and OnKickMemberButton, which are reached through the operate panel after
    /// such a click. It is null until another member has been clicked.
    /// </summary>
    private DGMemberInfo m_MemberInfo;
    /// <summary>
    /// Captured by the DGAppliedInfo getter; OnHandleAppliedDGListRsp assigns TabType before using
    /// it, and that assignment reads DGAppliedInfo, so the component is found before SetPagination
    /// is called on it.
    /// </summary>
    private DGAppliedPagination m_AppliedPagination;
    /// <summary>
    /// Captured by the DGNotesInfo getter and relied on in the same way by OnHandeNotesListRsp.
    /// </summary>
    private DGNotesPagination m_NotesPagination;


    private EMyGuildTabType m_TabType;
    /// <summary>
    /// Setting a tab updates all four buttons and all five lazy views in one place, so callers only
    /// assign this property and never toggle views themselves.
    /// </summary>
    private EMyGuildTabType TabType
    {
        get
        {
            return m_TabType;
        }
        set
        {
            m_TabType = value;
            // Every case reads the getters of DGAppliedInfo, GuildMemberView, DGNotesInfo,
            // DGMemberSelect and GuildActivityView, even to hide them, so the first non-None
            // assignment instantiates all five views and captures both pagination components.
            switch (m_TabType)
            {
                case EMyGuildTabType.MemberInfo:
                    m_MembersBtn.interactable = false;
                    m_ActivityBtn.interactable = true;
                    m_NotesBtn.interactable = true;
                    m_ApplicationBtn.interactable = true;

                    DGAppliedInfo.SetActive(false);
                    GuildMemberView.gameObject.SetActive(true);
                    DGNotesInfo.SetActive(false);

                    // The member select panel is hidden on every tab change.
                    DGMemberSelect.gameObject.SetActive(false);
                    GuildActivityView.gameObject.SetActive(false);

                    m_MyGuildInfoView.gameObject.SetActive(true);

                    break;
                case EMyGuildTabType.Activity:
                    m_MembersBtn.interactable = true;
                    m_ActivityBtn.interactable = false;
                    m_NotesBtn.interactable = true;
                    m_ApplicationBtn.interactable = true;

                    DGAppliedInfo.SetActive(false);
                    GuildMemberView.gameObject.SetActive(false);
                    DGNotesInfo.SetActive(false);

                    GuildActivityView.gameObject.SetActive(true);
                    DGMemberSelect.gameObject.SetActive(false);

                    m_MyGuildInfoView.gameObject.SetActive(true);
                    break;
                case EMyGuildTabType.NotesInfo:
                    m_MembersBtn.interactable = true;
                    m_ActivityBtn.interactable = true;
                    m_NotesBtn.interactable = false;
                    m_ApplicationBtn.interactable = true;

                    DGAppliedInfo.SetActive(false);
                    GuildMemberView.gameObject.SetActive(false);
                    DGNotesInfo.SetActive(true);
                    GuildActivityView.gameObject.SetActive(false);

                    DGMemberSelect.gameObject.SetActive(false);

                    m_MyGuildInfoView.gameObject.SetActive(true);
                    break;

                case EMyGuildTabType.AppliedInfo:
                    m_MembersBtn.interactable = true;
                    m_ActivityBtn.interactable = true;
                    m_NotesBtn.interactable = true;
                    m_ApplicationBtn.interactable = false;

                    DGAppliedInfo.SetActive(true);
                    GuildMemberView.gameObject.SetActive(false);
                    DGNotesInfo.SetActive(false);

                    DGMemberSelect.gameObject.SetActive(false);
                    GuildActivityView.gameObject.SetActive(false);

                    m_MyGuildInfoView.gameObject.SetActive(true);
                    break;
            }
        }
    }


    private SystemIntro m_SystemIntroBig;
    /// <summary>
    /// Built on first read and parented to this window, with localPosition and anchoredPosition3D
    /// zeroed and sizeDelta zero, so the prefab's anchors decide how much of the window it covers.
    /// </summary>
    private SystemIntro SystemIntroBig
    {
        get
        {
            if (m_SystemIntroBig == null)
            {
                GameObject introObj = (GameObject)Instantiate(m_SystemDescriptionBigPre);
                // SetParent(Transform) keeps the world position and scale by default, which is why
                // position and scale are reset to local identity values right after it.
                introObj.transform.SetParent(this.transform);
                introObj.transform.localPosition = Vector3.zero;
                introObj.transform.localScale = Vector3.one;
                RectTransform rect = introObj.GetComponent <RectTransform>();
                rect.anchoredPosition3D = Vector3.zero;
                rect.sizeDelta = Vector2.zero;
                m_SystemIntroBig = introObj.GetComponent<SystemIntro>();
            }

            return m_SystemIntroBig;
        }
    }

    private SystemIntro m_SystemIntroSmall;
    /// <summary>
    /// Same construction as SystemIntroBig but from the small prefab; ReadyToShow creates both and
    /// calls HideView on each.
    /// </summary>
    private SystemIntro SystemIntroSmall
    {
        get
        {
            if (m_SystemIntroSmall == null)
            {
                GameObject introObj = (GameObject)Instantiate(m_SystemDescriptionSmallPre);
                introObj.transform.SetParent(this.transform);
                introObj.transform.localPosition = Vector3.zero;
                introObj.transform.localScale = Vector3.one;
                RectTransform rect = introObj.GetComponent<RectTransform>();
                rect.anchoredPosition3D = Vector3.zero;
                rect.sizeDelta = Vector2.zero;
                m_SystemIntroSmall = introObj.GetComponent<SystemIntro>();
            }
            return m_SystemIntroSmall;
        }
    }

    private GBBox m_GuildBattleBox;
    /// <summary>
    /// Built on first use but not deactivated afterwards, so it starts in the prefab's own active
    /// state until ShowGBWar calls ShowView on it.
    /// </summary>
    private GBBox GuildBattleBox
    {
        get
        {
            if (m_GuildBattleBox == null)
            {
                GameObject GBObj = Instantiate(m_GBBoxPreb) as GameObject;
                GBObj.transform.SetParent(this.transform);
                GBObj.transform.localPosition = Vector3.zero;
                GBObj.transform.localScale = Vector3.one;
                RectTransform rect = GBObj.GetComponent<RectTransform>();
                rect.anchoredPosition3D = Vector3.zero;
                rect.sizeDelta = Vector2.zero;
                m_GuildBattleBox = GBObj.GetComponent<GBBox>();
            }
            return m_GuildBattleBox;
        }
    }



    private AppointJobBox m_AppointJobBox;
    /// <summary>
    /// Unlike the intro popups, it sets fixed offsetMin and offsetMax values instead of zeroing
    /// sizeDelta, and is created inactive; OnAppintJobButton activates it before calling
    /// InitAppointJobBox.
    /// </summary>
    private AppointJobBox AppointJobBox
    {
        get
        {
            if (m_AppointJobBox == null)
            {
                GameObject appointJobObj = (GameObject)Instantiate(m_AppointJobBoxPreb, Vector3.zero, Quaternion.identity);
                appointJobObj.transform.SetParent(this.transform);
                appointJobObj.transform.localPosition = Vector3.zero;
                appointJobObj.transform.localScale = Vector3.one;
                RectTransform rect = appointJobObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_AppointJobBox = appointJobObj.GetComponent<AppointJobBox>();
                appointJobObj.SetActive(false);
            }
            return m_AppointJobBox;
        }
    }

    private ModifyBadgeBox m_ModifyBadgeBox;
    /// <summary>
    /// Created inactive with the same layout as AppointJobBox; OnButtonModifyBadge activates it
    /// before OnShowModifyBadgeBox runs.
    /// </summary>
    private ModifyBadgeBox ModifyBadgeBox
    {
        get
        {
            if (m_ModifyBadgeBox == null)
            {
                GameObject modifyBadgeBoxObj = (GameObject)Instantiate(m_ModifyBadgeBoxPreb, Vector3.zero, Quaternion.identity);
                modifyBadgeBoxObj.transform.SetParent(this.transform);
                modifyBadgeBoxObj.transform.localPosition = Vector3.zero;
                modifyBadgeBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = modifyBadgeBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_ModifyBadgeBox = modifyBadgeBoxObj.GetComponent<ModifyBadgeBox>();
                modifyBadgeBoxObj.gameObject.SetActive(false);
            }
            return m_ModifyBadgeBox;
        }
    }

    private AutoBoundary m_DGMemberSelect;
    /// <summary>
    /// Only the transform is positioned and scaled here, with no RectTransform sizing; the code
    /// here only hides this panel, from the TabType setter and from the appoint and kick actions.
    /// </summary>
    private AutoBoundary DGMemberSelect
    {
        get
        {
            if (m_DGMemberSelect == null)
            {
                GameObject guildActivityObj = (GameObject)Instantiate(m_DGMemberSelectPreb, Vector3.zero, Quaternion.identity);
                guildActivityObj.transform.SetParent(this.transform);
                guildActivityObj.transform.localPosition = Vector3.zero;
                guildActivityObj.transform.localScale = Vector3.one;
                m_DGMemberSelect = guildActivityObj.GetComponent<AutoBoundary>();
                guildActivityObj.SetActive(false);
            }
            return m_DGMemberSelect;
        }
    }




    private ModifyJobNameBox m_ModifyJobNameBox;
    /// <summary>
    /// OnHandleRenameDGJobRsp reads the backing field m_ModifyJobNameBox directly rather than this
    /// property, so that handler relies on this getter having run through OnShowModifyJobName.
    /// </summary>
    private ModifyJobNameBox ModifyJobNameBox
    {
        get
        {
            if (m_ModifyJobNameBox == null)
            {
                GameObject modifyJobNameBoxObj = (GameObject)Instantiate(m_ModifyJobNameBoxPreb, Vector3.zero, Quaternion.identity);
                modifyJobNameBoxObj.transform.SetParent(this.transform);
                modifyJobNameBoxObj.transform.localPosition = Vector3.zero;
                modifyJobNameBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = modifyJobNameBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_ModifyJobNameBox = modifyJobNameBoxObj.GetComponent<ModifyJobNameBox>();
                modifyJobNameBoxObj.gameObject.SetActive(false);
            }
            return m_ModifyJobNameBox;
        }
    }



    private DGWeekProsperous m_WeekProsperousBox;
    /// <summary>
    /// Opened by OnHandleWeekProsperousInfoRsp when the reward set it receives has more than two
    /// entries.
    /// </summary>
    private DGWeekProsperous WeekProsperousBox
    {
        get
        {
            if (m_WeekProsperousBox == null)
            {
                GameObject weekProsperousBoxObj = (GameObject)Instantiate(m_WeekProsperousBoxPreb, Vector3.zero, Quaternion.identity);
                weekProsperousBoxObj.transform.SetParent(this.transform);
                weekProsperousBoxObj.transform.localPosition = Vector3.zero;
                weekProsperousBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = weekProsperousBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_WeekProsperousBox = weekProsperousBoxObj.GetComponent<DGWeekProsperous>();
                weekProsperousBoxObj.SetActive(false);
            }
            return m_WeekProsperousBox;
        }
    }




    private DanceGroupMissionBox m_DGMissionBox;
    /// <summary>
    /// Opened by OnHandleGetMissionInfoRsp on a successful response; OnHandleDrawDGMissionRsp
    /// re-requests mission info after a reward draw so that it is refreshed.
    /// </summary>
    private DanceGroupMissionBox DGMissionBox
    {
        get
        {
            if (m_DGMissionBox == null)
            {
                GameObject weekProsperousBoxObj = (GameObject)Instantiate(m_DGMissionBoxPreb, Vector3.zero, Quaternion.identity);
                weekProsperousBoxObj.transform.SetParent(this.transform);
                weekProsperousBoxObj.transform.localPosition = Vector3.zero;
                weekProsperousBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = weekProsperousBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_DGMissionBox = weekProsperousBoxObj.GetComponent<DanceGroupMissionBox>();
                weekProsperousBoxObj.SetActive(false);
            }
            return m_DGMissionBox;
        }
    }


    private DanceGroupDoodle m_DanceGroupDoodleBox;
    /// <summary>
    /// Opened by OnHandleGetDoodleInfoRsp and re-initialised by OnHandleDrawDoodleRsp before
    /// FinishDrawDoodle is applied.
    /// </summary>
    private DanceGroupDoodle DanceGroupDoodleBox
    {
        get
        {
            if (m_DanceGroupDoodleBox == null)
            {
                GameObject weekProsperousBoxObj = (GameObject)Instantiate(m_DanceGroupDoodleBoxPreb, Vector3.zero, Quaternion.identity);
                weekProsperousBoxObj.transform.SetParent(this.transform);
                weekProsperousBoxObj.transform.localPosition = Vector3.zero;
                weekProsperousBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = weekProsperousBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_DanceGroupDoodleBox = weekProsperousBoxObj.GetComponent<DanceGroupDoodle>();
                weekProsperousBoxObj.SetActive(false);
            }
            return m_DanceGroupDoodleBox;
        }
    }


    private PayDGMallItemBox m_DGPayForItemBox;
    /// <summary>
    /// Handed to the mall view in OnHandleGetDGMallInfoRsp and hidden again by OnHandleDGBuyItemRsp
    /// after a successful purchase.
    /// </summary>
    private PayDGMallItemBox DGPayForItemBox
    {
        get
        {
            if (m_DGPayForItemBox == null)
            {
                GameObject weekProsperousBoxObj = (GameObject)Instantiate(m_DGPayForItemBoxPreb, Vector3.zero, Quaternion.identity);
                weekProsperousBoxObj.transform.SetParent(this.transform);
                weekProsperousBoxObj.transform.localPosition = Vector3.zero;
                weekProsperousBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = weekProsperousBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_DGPayForItemBox = weekProsperousBoxObj.GetComponent<PayDGMallItemBox>();
                weekProsperousBoxObj.SetActive(false);
            }
            return m_DGPayForItemBox;
        }
    }



    private PlayerDGDonateResBox m_PlayerDGDonateResBox;
    /// <summary>
    /// Shown and hidden only through SetDonateBoxViewVisible, which the activity view also receives
    /// as its donate callback.
    /// </summary>
    private PlayerDGDonateResBox PlayerDGDonateResBox
    {
        get
        {
            if (m_PlayerDGDonateResBox == null)
            {
                GameObject weekProsperousBoxObj = (GameObject)Instantiate(m_PlayerDGDonateResBoxPreb, Vector3.zero, Quaternion.identity);
                weekProsperousBoxObj.transform.SetParent(this.transform);
                weekProsperousBoxObj.transform.localPosition = Vector3.zero;
                weekProsperousBoxObj.transform.localScale = Vector3.one;
                RectTransform rect = weekProsperousBoxObj.GetComponent<RectTransform>();
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_PlayerDGDonateResBox = weekProsperousBoxObj.GetComponent<PlayerDGDonateResBox>();
                weekProsperousBoxObj.SetActive(false);
            }
            return m_PlayerDGDonateResBox;
        }
    }


    private MyGuildMemberView m_GuildMemberView;
    /// <summary>
    /// Parented under m_TableUIParent with anchoredPosition3D zeroed and scale reset but sizeDelta
    /// left as the prefab has it; the view is handed this window through its SetParent method
    /// before being deactivated.
    /// </summary>
    private MyGuildMemberView GuildMemberView
    {
        get
        {
            if (m_GuildMemberView == null)
            {
                GameObject guildMemberObj = (GameObject)Instantiate(m_GuildMemberPreb, Vector3.zero,Quaternion.identity);
                guildMemberObj.transform.SetParent(m_TableUIParent);
                guildMemberObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                guildMemberObj.transform.localScale = Vector3.one;
                m_GuildMemberView = guildMemberObj.GetComponent<MyGuildMemberView>();
                m_GuildMemberView.SetParent(this);
                guildMemberObj.SetActive(false);
            }
            return m_GuildMemberView;
        }
    }

    private GameObject m_DGNotesInfo;
    /// <summary>
    /// Stores the GameObject rather than a component, because the useful part is the
    /// DGNotesPagination found somewhere inside it.
    /// </summary>
    private GameObject DGNotesInfo
    {
        get
        {
            if (m_DGNotesInfo == null)
            {
                m_DGNotesInfo = (GameObject)Instantiate(m_DGNotesInfoPreb, Vector3.zero, Quaternion.identity);
                m_DGNotesInfo.transform.SetParent(m_TableUIParent.transform);
                m_DGNotesInfo.transform.localScale = Vector3.one;

                var trans = m_DGNotesInfo.GetComponent<RectTransform>();
                trans.anchoredPosition3D = Vector3.zero;
                trans.sizeDelta = new Vector2(0, 0);

                // The lookup happens before SetActive(false) because GetComponentInChildren
                // without its includeInactive flag skips inactive objects, so reversing these two
                // lines could leave m_NotesPagination null.
                m_NotesPagination = m_DGNotesInfo.GetComponentInChildren<DGNotesPagination>();
                m_DGNotesInfo.SetActive(false);
            }
            return m_DGNotesInfo;
        }
    }

    private GameObject m_DGAppliedInfo;
    private GameObject DGAppliedInfo
    {
        get
        {
            if (m_DGAppliedInfo == null)
            {
                m_DGAppliedInfo = (GameObject)Instantiate(m_DGAppliedInfoPreb, Vector3.zero, Quaternion.identity);
                m_DGAppliedInfo.transform.SetParent(m_TableUIParent.transform);
                m_DGAppliedInfo.transform.localScale = Vector3.one;

                var trans = m_DGAppliedInfo.GetComponent<RectTransform>();
                trans.anchoredPosition3D = Vector3.zero;
                trans.sizeDelta = new Vector2(0, 0);

                // Same ordering as the notes view: find the DGAppliedPagination while the object
                // is still active, then hide it.
                m_AppliedPagination = m_DGAppliedInfo.GetComponentInChildren<DGAppliedPagination>();
                m_DGAppliedInfo.SetActive(false);
            }
            return m_DGAppliedInfo;
        }
    }

    private MyGuildMallView m_MyGuildMallView;
    /// <summary>
    /// Parented to the window rather than the tab area and hidden with SetViewVisible(false)
    /// instead of SetActive; AlreadyHide reads this property too, so closing the window builds the
    /// mall view if it was never opened.
    /// </summary>
    private MyGuildMallView MyGuildMallView
    {
        get
        {
            if (m_MyGuildMallView == null)
            {
                GameObject myGuildMallObj = (GameObject)Instantiate(m_MyGuildMallViewPreb, Vector3.zero, Quaternion.identity);
                myGuildMallObj.transform.SetParent(this.transform);
                myGuildMallObj.transform.localScale = Vector3.one;

                var trans = myGuildMallObj.GetComponent<RectTransform>();
                trans.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                trans.sizeDelta = new Vector2(0, 0);

                m_MyGuildMallView = myGuildMallObj.GetComponent<MyGuildMallView>();
                m_MyGuildMallView.SetViewVisible(false);
            }
            return m_MyGuildMallView;
        }
    }

    private MyGuildActivityView m_GuildActivityView;
    private MyGuildActivityView GuildActivityView
    {
        get
        {
            if (m_GuildActivityView == null)
            {
                GameObject guildActivityObj = (GameObject)Instantiate(m_GuildActivityViewPreb, Vector3.zero, Quaternion.identity);
                guildActivityObj.transform.SetParent(m_TableUIParent);
                guildActivityObj.transform.localScale = Vector3.one;
                guildActivityObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                m_GuildActivityView = guildActivityObj.GetComponent<MyGuildActivityView>();
                // The three callbacks are wired once when the view is built: donate opens the
                // donate box, intro shows text in the small popup, and the guild battle action
                // opens GuildBattleBox.
                m_GuildActivityView.SetDonateAction(SetDonateBoxViewVisible);
                m_GuildActivityView.SetIntroAction(ShowSmallSystemInfoView);
                m_GuildActivityView.SetGBWarAction(ShowGBWar);
                guildActivityObj.SetActive(false);
            }
            return m_GuildActivityView;
        }
    }

    private DanceGroupSignInBox m_DanceGroupSignInBox;
    /// <summary>
    /// Built inactive, with anchoredPosition3D x set to 3 and sizeDelta x set to -3 instead of the
    /// zeros the other boxes use; OnHandleDGSignInMemberInfoRsp activates it.
    /// </summary>
    private DanceGroupSignInBox DanceGroupSignInBox
    {
        get
        {
            if (m_DanceGroupSignInBox == null)
            {
                GameObject signInObj = (GameObject)Instantiate(m_DanceGroupSignInBoxPreb, Vector3.zero, Quaternion.identity);
                signInObj.transform.SetParent(this.transform);
                signInObj.transform.localScale = Vector3.one;

                var trans = signInObj.GetComponent<RectTransform>();
                // These fixed offsets (3 and -3) are specific to this box; the other boxes here
                // zero both values.
                trans.anchoredPosition3D = new Vector3(3f, 0f, 0f);
                trans.sizeDelta = new Vector2(-3, 0);

                m_DanceGroupSignInBox = signInObj.GetComponent<DanceGroupSignInBox>();
                signInObj.SetActive(false);
            }
            return m_DanceGroupSignInBox;
        }
    }

    private DGSignInRewardBox m_DGSignInRewardBox;
    /// <summary>
    /// Activated by OnHandleGetSginInRewardRsp before OnShowSignInRewardBox runs.
    /// </summary>
    private DGSignInRewardBox DGSignInRewardBox
    {
        get
        {
            if (m_DGSignInRewardBox == null)
            {
                GameObject dgSignInObj = (GameObject)Instantiate(m_DGSignInRewardBoxPreb, Vector3.zero, Quaternion.identity);
                dgSignInObj.transform.SetParent(this.transform);
                dgSignInObj.transform.localScale = Vector3.one;

                var trans = dgSignInObj.GetComponent<RectTransform>();
                trans.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                trans.sizeDelta = new Vector2(0, 0);

                m_DGSignInRewardBox = dgSignInObj.GetComponent<DGSignInRewardBox>();
                dgSignInObj.SetActive(false);
            }
            return m_DGSignInRewardBox;
        }
    }

    private MyGuildFortuneEnvelope m_EnvelopeBox;
    /// <summary>
    /// Opened through the U2U_Guild_OnShowEnveopeView event, and hidden by
    /// OnHandleOpenGuildBattleAfterActivity before the battle box is shown.
    /// </summary>
    private MyGuildFortuneEnvelope EnvelopeBox
    {
        get
        {
            if (m_EnvelopeBox == null)
            {
                var obj = Instantiate(m_GuildEnvelopePreb, Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(this.transform);
                obj.transform.localScale = Vector3.one;

                var trans = obj.GetComponent<RectTransform>();
                trans.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                trans.sizeDelta = new Vector2(0, 0);
                m_EnvelopeBox = obj.GetComponent<MyGuildFortuneEnvelope>();
                obj.SetActive(false);
            }
            return m_EnvelopeBox;

        }
    }

    /// <summary>
    /// Runs in this order: refresh the header, set up the dismiss banner, attach the shared
    /// CommonUI panels, mark the player as inside the guild window, build the tab views on the
    /// member tab, request page 1 of members, then create and hide both intro popups.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        m_MyGuildInfoView.InitGuildInfo();
        // With a DismissCount of 3 the banner is shown and InitDismissNotify receives 3; with 0 it
        // is hidden. Elsewhere InitDismissNotify receives the leftTime from countdown events.
        if (MyDanceGroupData.s_MyDanceGroupData.DismissCount > 0)
        {
            m_DismissDGNotify.gameObject.SetActive(true);
            m_DismissDGNotify.InitDismissNotify(MyDanceGroupData.s_MyDanceGroupData.DismissCount);
        }
        else
        {
            m_DismissDGNotify.gameObject.SetActive(false);
        }

        // OperatePanel, PersonalBoard and WishView use RegisterAttach and are undone with
        // UnRegisterAttach in AlreadyHide, while the AttachTo panels are released with Free there.
        // A panel added here needs its matching call added in AlreadyHide.
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.ItemDetailView.AttachTo(this.transform, false);
        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.QuickBuyControl.AttachTo(this.transform, true);
        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform, true);  
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform,false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform,false);
        // Set true here and false in AlreadyHide, so the flag in the shared MyDanceGroupData
        // tracks whether this window is showing.
        MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup = true;
        // Assigned before the request so that all tab views exist and the member tab is displayed
        // while the page 1 response is awaited; OnHandleDGMemberListRsp then fills it.
        TabType = EMyGuildTabType.MemberInfo;
        OnMembersBtnClick();
        // Reading these properties builds both intro popups on first show; HideView closes any
        // left open from a previous visit.
        SystemIntroBig.HideView();
        SystemIntroSmall.HideView();
    }
    /// <summary>
    /// Resets the tab to MemberInfo, releases every CommonUI panel that ReadyToShow attached,
    /// clears the flag that ReadyToShow set, and clears the mall view's player models.
    /// </summary>
    protected override void AlreadyHide()
    {
        TabType = EMyGuildTabType.MemberInfo;
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);
        MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup = false;
        // Goes through the lazy property, so this creates the mall view if it was never opened
        // during the visit.
        MyGuildMallView.ClearGamePlayerModels();
        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.QuickBuyControl.Free();
        CommonUI.Instance.EmotionPopupControl.Free();
        CommonUI.Instance.CommonRecord.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();

    }

    /// <summary>
    /// Each registration names its event by string and gives the payload types as generic
    /// arguments; OnDoDisable must repeat the identical string, type arguments and handler for the
    /// removal to match, including names written differently such as
    /// "L2u_DanceGroup_CancelDismissDanceGroupNtf" and "DrawDGActivityDoodleFinishRewardRsp".
    /// </summary>
    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerRenameJobNameRsp", OnHandleRenameDGJobRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerChangeDGBadgeRsp", OnHandleChageDGBadgeRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerChangeMemberJobRsp", OnHandleChangeMemberJobRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerKickMemberRsp", OnHandleKickDGMemberRsp);
        // The payload is the member list, the total page count and the current page, in that
        // order, matching OnHandleDGMemberListRsp.
        EventManager.AddL2UEventListener<List<DGMemberInfo>, int, int>("L2U_DanceGroup_GetRoleMemberPagingInfoRsp", OnHandleDGMemberListRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_UpdateDanceGroupInfoNtf",OnHandleUpdateDGInfoNtf);
        EventManager.AddL2UEventListener("L2U_DanceGroup_GetActivityInfoRsp",OnHandleGetActivityInfoRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_SignInActivityRsp", OnHandleGetSginInRewardRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerLeaveRsp", OnHandleExitDGRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerKickMemberNtf", OnHandleKickDGMemberNtf);
        EventManager.AddL2UEventListener("L2U_DanceGroup_GetActivityDoodleInfoRsp", OnHandleGetDoodleInfoRsp);
        EventManager.AddL2UEventListener<EDGActivityDoodleBrushTypes>("L2U_DanceGroup_DoodleActivityDoodleRsp", OnHandleDrawDoodleRsp);
        EventManager.AddL2UEventListener("DrawDGActivityDoodleFinishRewardRsp", OnHandleGetDoodleRewardRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_RoleMemberChangeNtf", OnHandleChangeMemberInfoNtf);
        EventManager.AddL2UEventListener("L2U_DanceGroup_ApproveJoinApplyRsp", OnHandleAnswerApplyRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_RejectJoinDanceGroup", OnHandleRejectJoinDanceGroupRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_GetActivitySignInInfoRsp", OnHandleDGSignInMemberInfoRsp);
        EventManager.AddL2UEventListener<GetDGActivityMissionInfoRsp>("L2U_DanceGroup_GetActivityMissionInfoRsp", OnHandleGetMissionInfoRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_GetStoreInfoRsp", OnHandleGetDGMallInfoRsp);
        // The payload is the applicant list and the total page count, matching
        // OnHandleAppliedDGListRsp.
        EventManager.AddL2UEventListener<List<JoinDanceGroupApplicantBody>, int>("L2U_DanceGroup_GetJoinApplicantListRsp", OnHandleAppliedDGListRsp);
        EventManager.AddL2UEventListener<List<DanceGroupRecordBody>>("L2U_DanceGroup_PlayerGetRecordListRsp", OnHandeNotesListRsp);
        EventManager.AddL2UEventListener<int>("L2U_DanceGroup_PlayerDismissDanceGroupRsp", OnHandleDismissDGRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerCancelDismissDanceGroupRsp", OnHandleCanleDismissDGRsp);
        EventManager.AddL2UEventListener<string>("L2U_DanceGroup_EditSummaryRsp", OnHandleModifySummaryRsp);
        EventManager.AddL2UEventListener<string>("L2U_DanceGroup_EditAnnouncementRsp", OnHandleModifyAnnouncememntRsp);
        EventManager.AddL2UEventListener<List<DGActivityBoomStageRewardItemBody>>("L2U_DanceGroup_GetActivityBoomInfoRsp",OnHandleWeekProsperousInfoRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_DrawActivityMissionRewardRsp", OnHandleDrawDGMissionRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_DrawActivityBoomRewardRsp", OnHandleDrawProsperousRsp);
        // The payload is the result code and the purchased item id, which OnHandleDGBuyItemRsp
        // forwards to the mall view on success.
        EventManager.AddL2UEventListener<ErrorID, int>("L2U_DanceGroup_SubmitStorePurchaseRsp", OnHandleDGBuyItemRsp);
        EventManager.AddL2UEventListener<Dictionary<GameResourceTypes, int>>("L2U_DanceGroup_PlayerDonateDGResourceRsp", OnHandleDGDonateRsp);
        EventManager.AddL2UEventListener<int>("L2U_DanceGroup_DismissDanceGroupCountDownNtf", OnHandleDismissDanceGroupCountDownNtf);
        EventManager.AddL2UEventListener("L2u_DanceGroup_CancelDismissDanceGroupNtf", OnHandleCancelDismissDanceGroupNtf);
        EventManager.AddL2UEventListener("L2U_DanceGroup_DanceGroupDismissedNtf", OnHandleDanceGroupDismissedNtf);
        EventManager.AddL2UEventListener("L2U_DanceGroup_MemberAuthorityChangedNtf", OnHandleMemberAuthorityChangedNtf);
        // The U2U events come from other UI rather than from the L2U responses; the first two open
        // the donate box or the battle box after the activity view.
        EventManager.AddU2UEventListener("U2U_DanceGroup_OpenDonateAfterActivtyBox", OnHandleOpenDonateAfterActivity);
        EventManager.AddU2UEventListener("U2U_DanceGroup_OpenGBBoxAfterActivityBox", OnHandleOpenGuildBattleAfterActivity);
        EventManager.AddU2UEventListener<bool, int>("U2U_Guild_OnShowEnveopeView", OnShowEnvelopeView);
    }

    /// <summary>
    /// Mirror of OnDoEnable, one removal for each registration with the same name, type arguments
    /// and handler.
    /// </summary>
    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerRenameJobNameRsp", OnHandleRenameDGJobRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerChangeDGBadgeRsp", OnHandleChageDGBadgeRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerChangeMemberJobRsp", OnHandleChangeMemberJobRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerKickMemberRsp", OnHandleKickDGMemberRsp);
        EventManager.RemoveL2UEventListener<List<DGMemberInfo>, int, int>("L2U_DanceGroup_GetRoleMemberPagingInfoRsp", OnHandleDGMemberListRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_UpdateDanceGroupInfoNtf",OnHandleUpdateDGInfoNtf);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_GetActivityInfoRsp", OnHandleGetActivityInfoRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_SignInActivityRsp", OnHandleGetSginInRewardRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerLeaveRsp", OnHandleExitDGRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerKickMemberNtf", OnHandleKickDGMemberNtf);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_GetActivityDoodleInfoRsp", OnHandleGetDoodleInfoRsp);
        EventManager.RemoveL2UEventListener<EDGActivityDoodleBrushTypes>("L2U_DanceGroup_DoodleActivityDoodleRsp", OnHandleDrawDoodleRsp);
        EventManager.RemoveL2UEventListener("DrawDGActivityDoodleFinishRewardRsp", OnHandleGetDoodleRewardRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_RoleMemberChangeNtf", OnHandleChangeMemberInfoNtf);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_ApproveJoinApplyRsp", OnHandleAnswerApplyRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_RejectJoinDanceGroup", OnHandleRejectJoinDanceGroupRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_GetActivitySignInInfoRsp", OnHandleDGSignInMemberInfoRsp);
        EventManager.RemoveL2UEventListener<GetDGActivityMissionInfoRsp>("L2U_DanceGroup_GetActivityMissionInfoRsp", OnHandleGetMissionInfoRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_GetStoreInfoRsp", OnHandleGetDGMallInfoRsp);
        EventManager.RemoveL2UEventListener<List<JoinDanceGroupApplicantBody>, int>("L2U_DanceGroup_GetJoinApplicantListRsp", OnHandleAppliedDGListRsp);
        EventManager.RemoveL2UEventListener<List<DanceGroupRecordBody>>("L2U_DanceGroup_PlayerGetRecordListRsp", OnHandeNotesListRsp);
        EventManager.RemoveL2UEventListener<int>("L2U_DanceGroup_PlayerDismissDanceGroupRsp", OnHandleDismissDGRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerCancelDismissDanceGroupRsp", OnHandleCanleDismissDGRsp);
        EventManager.RemoveL2UEventListener<string>("L2U_DanceGroup_EditSummaryRsp", OnHandleModifySummaryRsp);
        EventManager.RemoveL2UEventListener<string>("L2U_DanceGroup_EditAnnouncementRsp", OnHandleModifyAnnouncememntRsp);
        EventManager.RemoveL2UEventListener<List<DGActivityBoomStageRewardItemBody>>("L2U_DanceGroup_GetActivityBoomInfoRsp", OnHandleWeekProsperousInfoRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_DrawActivityMissionRewardRsp", OnHandleDrawDGMissionRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_DrawActivityBoomRewardRsp", OnHandleDrawProsperousRsp);
        EventManager.RemoveL2UEventListener<ErrorID, int>("L2U_DanceGroup_SubmitStorePurchaseRsp", OnHandleDGBuyItemRsp);
        EventManager.RemoveL2UEventListener<Dictionary<GameResourceTypes, int>>("L2U_DanceGroup_PlayerDonateDGResourceRsp", OnHandleDGDonateRsp);
        EventManager.RemoveL2UEventListener<int>("L2U_DanceGroup_DismissDanceGroupCountDownNtf", OnHandleDismissDanceGroupCountDownNtf);
        EventManager.RemoveL2UEventListener("L2u_DanceGroup_CancelDismissDanceGroupNtf", OnHandleCancelDismissDanceGroupNtf);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_DanceGroupDismissedNtf", OnHandleDanceGroupDismissedNtf);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_MemberAuthorityChangedNtf", OnHandleMemberAuthorityChangedNtf);
        EventManager.RemoveU2UEventListener("U2U_DanceGroup_OpenDonateAfterActivtyBox", OnHandleOpenDonateAfterActivity);
        EventManager.RemoveU2UEventListener("U2U_DanceGroup_OpenGBBoxAfterActivityBox", OnHandleOpenGuildBattleAfterActivity);
        EventManager.RemoveU2UEventListener<bool, int>("U2U_Guild_OnShowEnveopeView", OnShowEnvelopeView);
    }

    /// <summary>
    /// Activates the lazily built box before OnShowModifyBadgeBox runs on it.
    /// </summary>
    public void OnButtonModifyBadge()
    {
        ModifyBadgeBox.gameObject.SetActive(true);
        ModifyBadgeBox.OnShowModifyBadgeBox();
    }

    /// <summary>
    /// Does not open the mall directly: it requests store info, and the mall opens in
    /// OnHandleGetDGMallInfoRsp when the response event arrives. OnMallBtnClick sends the same
    /// request.
    /// </summary>
    public void OnClickGuildMallButton()
    {
        GetDanceGroupStoreInfoReq getDGStoreReq = new GetDanceGroupStoreInfoReq();
        getDGStoreReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(getDGStoreReq);
    }

    #region button callback function

    /// <summary>
    /// Counterpart of OnHandleGetDGMallInfoRsp, which hid these objects; the mall view itself is
    /// not hidden here.
    /// </summary>
    public void OnGuildMallClose()
    {
        for (int i = 0; i < m_NotMallObjects.Length; i++)
        {
            m_NotMallObjects[i].SetActive(true);
        }
    }

    /// <summary>
    /// Clicking the player's own entry does nothing, so no panel opens. For any other member the
    /// click is stored in m_MemberInfo and an operate panel opens with buttons chosen by the
    /// target's job and the player's authority.
    /// </summary>
    public void OnMemberClick(MyGuildMemberItem memberElem)
    {
        if (memberElem.MemberInfo.id != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_MemberInfo = memberElem.MemberInfo;
            
            List<EOperateBtnId> optBtnList = new List<EOperateBtnId>();

            // A Leader target gets no action buttons, but InitView below still opens the panel
            // with the empty list.
            if (m_MemberInfo.job != EDGJob.Leader)
            {
                if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.KickMember))
                {
                    DGMemberInfo myInfo = MyDanceGroupData.s_MyDanceGroupData.GetMyDGMemberInfo();
                    // Compares the enum values of the two jobs: kick is offered only when the
                    // player's job value is strictly lower than the target's, so two members with
                    // equal jobs get no kick option, and a missing self entry gives none.
                    if (myInfo != null && myInfo.job < m_MemberInfo.job)
                    {
                        optBtnList.Add(EOperateBtnId.KickDG);
                        // The callback is set on the shared panel only when the button is added; a
                        // callback from an earlier assignment stays on the panel otherwise.
                        CommonUI.Instance.OperatePanel.OnKickMemberAction = OnKickMemberButton;
                    }
                }

                if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.MangerJobName))
                {
                    optBtnList.Add(EOperateBtnId.AppintJob);
                    CommonUI.Instance.OperatePanel.OnAppiontJobAction = OnAppintJobButton;
                }
            }
            // Called for every non-self click, with the target's id, even when optBtnList ended up
            // empty.
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.MyDanceGroup, optBtnList, m_MemberInfo.id);
        }
    }


    /// <summary>
    /// The intro key comes from the current tab's name, for example "Guild_NotesInfo" on the notes
    /// tab; before ReadyToShow has run the tab is None and the key becomes "Guild_None".
    /// </summary>
    public void OnClickGuildManual()
    {
        ShowBigSystemInfoView(SystemTips.GetIntroContent("Guild_" + TabType.ToString()));
    }

    /// <summary>
    /// This and the handlers below differ only in the fixed key passed to
    /// SystemTips.GetIntroContent, and all show the text in the small popup.
    /// </summary>
    public void OnClickGuildLevel()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Level"));
    }

    public void OnClickGuildHonor()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Honor"));
    }

    public void OnClickGuildActivityTip()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Lively"));
    }

    public void OnClickGuildPeerage()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Peerage"));
    }

    public void OnClickGuildExploit()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Exploit"));
    }

    public void OnClickGuildContribution()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Contribution"));
    }

    public void OnClickGuildEnvelope()
    {
        ShowSmallSystemInfoView(SystemTips.GetIntroContent("Guild_Envelope"));
    }

    /// <summary>
    /// Reading SystemIntroBig builds the popup on first call, so this works even before ReadyToShow
    /// has created it.
    /// </summary>
    public void ShowBigSystemInfoView(string content)
    {
        SystemIntroBig.ShowView(content);
    }

    public void ShowSmallSystemInfoView(string content)
    {
        SystemIntroSmall.ShowView(content);
    }

    /// <summary>
    /// Also handed to the activity view as its guild battle action and called after the envelope is
    /// hidden in OnHandleOpenGuildBattleAfterActivity.
    /// </summary>
    public void ShowGBWar()
    {
        GuildBattleBox.ShowView();
    }

    /// <summary>
    /// Uses the member stored by OnMemberClick; the Leader check is made again here, and a Leader
    /// shows the position tip instead of opening the box.
    /// </summary>
    public void OnAppintJobButton()
    {
        if (m_MemberInfo.job != EDGJob.Leader)
        {
            AppointJobBox.gameObject.SetActive(true);
            DGMemberSelect.gameObject.SetActive(false);
            // The box is activated before InitAppointJobBox receives the member info, and the
            // member select panel is hidden first.
            AppointJobBox.InitAppointJobBox(m_MemberInfo);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_CantChangeHeadsPositon")), null);
        }
    }

    /// <summary>
    /// Asks for confirmation using the member's name; the request is built inside the Yes callback,
    /// so it uses whatever m_MemberInfo holds when Yes is pressed, not when the dialog opened.
    /// </summary>
    public void OnKickMemberButton()
    {
        if (m_MemberInfo.job != EDGJob.Leader)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_KickMemberConfirmTip", new string[] { m_MemberInfo.name })), () =>
            {
                PlayerKickDanceGroupMemberReq kickReq = new PlayerKickDanceGroupMemberReq();
                kickReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                kickReq.id = m_MemberInfo.id;
                ClientNet.SendMessage(kickReq);
            });
            // The select panel is hidden as soon as the dialog opens, without waiting for Yes or
            // No.
            DGMemberSelect.gameObject.SetActive(false);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_CannotDoThisToLeader")), null);
        }
    }

    /// <summary>
    /// Opening this box is what creates m_ModifyJobNameBox, which OnHandleRenameDGJobRsp later
    /// reads directly.
    /// </summary>
    public void OnShowModifyJobName()
    {
        ModifyJobNameBox.gameObject.SetActive(true);
        ModifyJobNameBox.SetModifyJobBox();
    }

    /// <summary>
    /// The same UIManager call is used by the exit, kicked and dismissed handlers to leave this
    /// window.
    /// </summary>
    public void OnCloseMyDanceGroupWnd()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_MyGuild);
    }


    #region left-rightButton
    /// <summary>
    /// The request has no page field; the response switches to the notes tab in
    /// OnHandeNotesListRsp.
    /// </summary>
    public void OnNotesBtnClick()
    {
        PlayerGetDanceGroupRecordListReq recordListReq = new PlayerGetDanceGroupRecordListReq();
        recordListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(recordListReq);
    }

    /// <summary>
    /// Always requests page 1; the response handler switches to the member tab, and ReadyToShow
    /// calls this to load the first page.
    /// </summary>
    public void OnMembersBtnClick()
    {
        GetRoleDanceGroupMemberPagingInfoReq memberListReq = new GetRoleDanceGroupMemberPagingInfoReq();
        memberListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        memberListReq.page = 1;
        ClientNet.SendMessage(memberListReq);
    }

    /// <summary>
    /// The request is sent only when the player's job value is at most Manager's value in the enum;
    /// otherwise, or when the player's own entry is missing, a fixed English tip is shown instead.
    /// </summary>
    public void OnApplicationBtnClick()
    {
        DGMemberInfo myInfo = MyDanceGroupData.s_MyDanceGroupData.GetMyDGMemberInfo();
        if (myInfo != null && myInfo.job <= EDGJob.Manager)
        {
            GetJoinDanceGroupApplicantListReq getListReq = new GetJoinDanceGroupApplicantListReq();
            getListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            getListReq.page = 1;
            ClientNet.SendMessage(getListReq);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Only the group managers is authorized to view the list of applications"), null);
        }
    }

    /// <summary>
    /// Sends the same store request as OnClickGuildMallButton; both open the mall only through
    /// OnHandleGetDGMallInfoRsp.
    /// </summary>
    public void OnMallBtnClick()
    {
        GetDanceGroupStoreInfoReq getDGStoreReq = new GetDanceGroupStoreInfoReq();
        getDGStoreReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(getDGStoreReq);
    }

    /// <summary>
    /// The tab switches to Activity only when L2U_DanceGroup_GetActivityInfoRsp arrives, and
    /// several handlers below send this same request to refresh that tab.
    /// </summary>
    public void OnActivityBtnClick()
    {
        GetDanceGroupActivityInfoReq getActivityReq = new GetDanceGroupActivityInfoReq();
        getActivityReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(getActivityReq);
    }
    #endregion

    /// <summary>
    /// Both branches read the lazy property, so hiding also builds the box if it did not exist;
    /// showing activates it before ShowDonateBox runs.
    /// </summary>
    public void SetDonateBoxViewVisible(bool visible)
    {
        if (visible)
        {
            this.PlayerDGDonateResBox.gameObject.SetActive(true);
            this.PlayerDGDonateResBox.ShowDonateBox();
        }
        else
        {
            this.PlayerDGDonateResBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The request is sent only if the player confirms; the response, handled by
    /// OnHandleDismissDGRsp, switches the header button and starts the banner.
    /// </summary>
    public void OnDismissDGButton()
    {
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_DismissGuildConfirmTip")), () =>
        {
            PlayerDismissDanceGroupReq dismissDGReq = new PlayerDismissDanceGroupReq();
            dismissDGReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(dismissDGReq);
        });
    }

    /// <summary>
    /// After confirmation the leave request is sent, and OnHandleExitDGRsp closes this window on
    /// the response.
    /// </summary>
    public void OnExitDGButton()
    {
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ExitGuildConfirmTip")), () =>
        {
            PlayerLeaveDanceGroupReq leaveDGReq = new PlayerLeaveDanceGroupReq();
            leaveDGReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(leaveDGReq);
        });
    }

    /// <summary>
    /// After confirmation the cancel request is sent; OnHandleCanleDismissDGRsp restores the button
    /// and hides the banner.
    /// </summary>
    public void OnCancelDismissDGButton()
    {
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_CancelDismissGuildConfirmTip")), () =>
        {
            PlayerCancelDismissDanceGroupReq cancelDGReq = new PlayerCancelDismissDanceGroupReq();
            cancelDGReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(cancelDGReq);
        });
    }

    /// <summary>
    /// Sends a dictionary with one entry, the donate money item id cast to int, with a fixed count
    /// of 20.
    /// </summary>
    public void OnDonateClick()
    {
        PlayerDonateDGResourceReq donateReq = new PlayerDonateDGResourceReq();
        donateReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        donateReq.dictItemCount = new Dictionary<int, int>();
        donateReq.dictItemCount.Add((int)EItemIdTypes.DG_Donate_Money_id, 20);
        ClientNet.SendMessage(donateReq);
    }
    #endregion

    #region Rsp functions
    /// <summary>
    /// TabType is assigned first so that the views exist and the member tab is shown; a null list
    /// becomes empty, so the view is drawn empty instead of receiving null.
    /// </summary>
    private void OnHandleDGMemberListRsp(List<DGMemberInfo> memberList, int totalPageCount, int currentPage)
    {
        TabType = EMyGuildTabType.MemberInfo;
        if (memberList == null)
            memberList = new List<DGMemberInfo>();

        GuildMemberView.TotalPage = totalPageCount;
        GuildMemberView.SetPagination(memberList, currentPage);
    }

    /// <summary>
    /// Assigning TabType builds DGAppliedInfo and so sets m_AppliedPagination, which is why that
    /// line must stay ahead of the SetPagination call; a null list is replaced by an empty one.
    /// </summary>
    private void OnHandleAppliedDGListRsp(List<JoinDanceGroupApplicantBody> applyList, int totalPageCount)
    {
        TabType = EMyGuildTabType.AppliedInfo;
        if (applyList == null)
            applyList = new List<JoinDanceGroupApplicantBody>();
        m_AppliedPagination.SetPagination(totalPageCount, applyList);
    }

    /// <summary>
    /// Same ordering rule as the applied list: the TabType assignment captures m_NotesPagination
    /// before it is used.
    /// </summary>
    private void OnHandeNotesListRsp(List<DanceGroupRecordBody> recordList)
    {
        TabType = EMyGuildTabType.NotesInfo;
        if (recordList == null)
            recordList = new List<DanceGroupRecordBody>();
        m_NotesPagination.SetPagination(recordList);
    }

    private void OnHandleChageDGBadgeRsp()
    {
        m_MyGuildInfoView.InitGuildInfo();
    }

    /// <summary>
    /// After an approval, page 1 of applicants is requested again, and its response redraws the
    /// applied tab.
    /// </summary>
    private void OnHandleAnswerApplyRsp()
    {
        GetJoinDanceGroupApplicantListReq getListReq = new GetJoinDanceGroupApplicantListReq();
        getListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        getListReq.page = 1;
        ClientNet.SendMessage(getListReq);
    }

    /// <summary>
    /// Same refresh as for an approval: requests page 1 of applicants again.
    /// </summary>
    private void OnHandleRejectJoinDanceGroupRsp()
    {
        GetJoinDanceGroupApplicantListReq getListReq = new GetJoinDanceGroupApplicantListReq();
        getListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        getListReq.page = 1;
        ClientNet.SendMessage(getListReq);
    }

    /// <summary>
    /// Re-requests the page the member view is currently on, so the list redraws in place after a
    /// kick; it reads the backing field, which any earlier TabType assignment has already filled.
    /// </summary>
    private void OnHandleKickDGMemberRsp()
    {
        GetRoleDanceGroupMemberPagingInfoReq memberListReq = new GetRoleDanceGroupMemberPagingInfoReq();
        memberListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        memberListReq.page = m_GuildMemberView.CurrentPage;
        ClientNet.SendMessage(memberListReq);
    }

    /// <summary>
    /// Redraws from the current page list cached in MyDanceGroupData instead of asking the server,
    /// passing -1 for the page just as the rename handler does.
    /// </summary>
    private void OnHandleChangeMemberJobRsp()
    {
        List<DGMemberInfo> curPageList = MyDanceGroupData.s_MyDanceGroupData.GetCurMemberInfoList();
        m_GuildMemberView.SetPagination(curPageList, -1);
    }

    /// <summary>
    /// Starts a coroutine instead of opening the box here, so the box opens only once the activity
    /// view is active.
    /// </summary>
    private void OnHandleOpenDonateAfterActivity()
    {
        this.StartCoroutine(OpenDonateBox());
    }

    /// <summary>
    /// The envelope is hidden first, so the battle box is not shown alongside it.
    /// </summary>
    private void OnHandleOpenGuildBattleAfterActivity()
    {
        EnvelopeBox.SetViewVisible(false);
        ShowGBWar();
    }

    /// <summary>
    /// Checks once per frame, via yield return null, whether the activity view's own GameObject is
    /// active; if it becomes active two frames later, the donate box opens on that frame. Reading
    /// the property also builds the view if needed.
    /// </summary>
    IEnumerator OpenDonateBox()
    {
        while (!GuildActivityView.gameObject.activeSelf)
        {
            yield return null;
        }
        SetDonateBoxViewVisible(true);
    }

    /// <summary>
    /// Forwards both event values unchanged to the envelope box, building it on first use.
    /// </summary>
    private void OnShowEnvelopeView(bool isOpenEnvelope, int id)
    {
        EnvelopeBox.ShowView(isOpenEnvelope, id);
    }

    /// <summary>
    /// On failure the error name is used as the tip key and the rename box is closed; on success
    /// only the header is refreshed, and the box is left for its own code to handle.
    /// </summary>
    private void OnHandleRenameDGJobRsp(ErrorID error)
    {
        if (error != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(error.ToString())), null);
            m_ModifyJobNameBox.gameObject.SetActive(false);
        }
        else
        {
            m_MyGuildInfoView.InitGuildInfo();
        }
        // In either case, if the member tab is showing, it is redrawn from the cached page list so
        // that new job names appear.
        if (TabType == EMyGuildTabType.MemberInfo)
        {
            List<DGMemberInfo> memberList = MyDanceGroupData.s_MyDanceGroupData.GetCurMemberInfoList();
            m_GuildMemberView.SetPagination(memberList, -1);
        }
    }

    /// <summary>
    /// The server's remaining time is passed to the banner, and the header swaps its dismiss button
    /// state.
    /// </summary>
    private void OnHandleDismissDGRsp(int leftTime)
    {
        m_MyGuildInfoView.SetDismissDGButton();
        m_DismissDGNotify.gameObject.SetActive(true);
        m_DismissDGNotify.InitDismissNotify(leftTime);
    }


    /// <summary>
    /// Reverses OnHandleDismissDGRsp: restores the header button and hides the banner.
    /// </summary>
    private void OnHandleCanleDismissDGRsp()
    {
        m_MyGuildInfoView.SetCanleDismissDGButton();
        m_DismissDGNotify.gameObject.SetActive(false);
    }

    private void OnHandleExitDGRsp()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_MyGuild);
    }

    /// <summary>
    /// The string shown is the one carried by the response event, not the text typed locally.
    /// </summary>
    private void OnHandleModifySummaryRsp(string newContents)
    {
        m_MyGuildInfoView.SetDGSummary(newContents);
    }

    private void OnHandleModifyAnnouncememntRsp(string newContents)
    {
        m_MyGuildInfoView.SetAnnouncement(newContents);
    }

    /// <summary>
    /// The notes request is sent only when the notes tab is showing, because its response sets
    /// TabType to NotesInfo and would otherwise pull the player away from another tab.
    /// </summary>
    private void OnHandleUpdateDGInfoNtf()
    {
        m_MyGuildInfoView.InitGuildInfo();
        if (TabType == EMyGuildTabType.NotesInfo)
        {
            PlayerGetDanceGroupRecordListReq recordListReq = new PlayerGetDanceGroupRecordListReq();
            recordListReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(recordListReq);
        }
    }

    /// <summary>
    /// Switching to Activity here means any handler that re-requests activity info, such as sign-in
    /// reward or doodle drawing, also brings the player to this tab when the response arrives.
    /// </summary>
    private void OnHandleGetActivityInfoRsp()
    {
        TabType = EMyGuildTabType.Activity;
        GuildActivityView.SetGuildActivity();
    }

    private void OnHandleGetMallInfoRsp(Protocol protocol)
    {

    }

    /// <summary>
    /// Shows the reward box and redraws the activity view from current data, then asks for the
    /// sign-in member page the sign-in box is on and for fresh activity info. Both responses are
    /// handled by other methods here, and the first of them opens the sign-in box.
    /// </summary>
    private void OnHandleGetSginInRewardRsp()
    {
        this.DGSignInRewardBox.gameObject.SetActive(true);
        this.DGSignInRewardBox.OnShowSignInRewardBox();
        GuildActivityView.SetGuildActivity();

        GetDGActivitySignInInfoReq signInMemberReq = new GetDGActivitySignInInfoReq();
        signInMemberReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        // Reading DanceGroupSignInBox builds the box if needed, in which case the page comes from
        // the new instance.
        signInMemberReq.PageIndex = DanceGroupSignInBox.CurrentPage;
        ClientNet.SendMessage(signInMemberReq);

        GetDanceGroupActivityInfoReq getActivityReq = new GetDanceGroupActivityInfoReq();
        getActivityReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(getActivityReq);
    }

    /// <summary>
    /// The data comes from MyDanceGroupData instead of the event, and the box is activated before
    /// the null check, so it opens even when there is no member set to paginate.
    /// </summary>
    private void OnHandleDGSignInMemberInfoRsp()
    {
        GetDGActivitySignInInfoRsp signInInfoRsp = MyDanceGroupData.s_MyDanceGroupData.GetDGSignInInfo();
        this.DanceGroupSignInBox.gameObject.SetActive(true);
        if (signInInfoRsp.SignInMemberSet != null)
        {
            DanceGroupSignInBox.SetPagination(signInInfoRsp);
            // An empty set is still passed to SetPagination, and the error is logged after that
            // call.
            if (signInInfoRsp.SignInMemberSet.Count < 1)
            {
                UnityEngine.Debug.LogError("SignInMemberInfo is Empty!");
            }
        }
    }

    /// <summary>
    /// Opens only when there are more than two entries: three opens and fills the box, while two or
    /// fewer does nothing.
    /// </summary>
    private void OnHandleWeekProsperousInfoRsp(List<DGActivityBoomStageRewardItemBody> rewardSet)
    {
        if (rewardSet.Count > 2)
        {
            WeekProsperousBox.gameObject.SetActive(true);
            WeekProsperousBox.SetDGWeekProsperous(rewardSet);
        }
    }

    /// <summary>
    /// Re-requests mission info after a reward draw, and OnHandleGetMissionInfoRsp then refreshes
    /// the mission box.
    /// </summary>
    private void OnHandleDrawDGMissionRsp()
    {
        GetDGActivityMissionInfoReq missionReq = new GetDGActivityMissionInfoReq();
        missionReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(missionReq);
    }

    /// <summary>
    /// A kicked player leaves this window through the same call used by exit and close.
    /// </summary>
    private void OnHandleKickDGMemberNtf()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_MyGuild);
    }

    /// <summary>
    /// Success opens the mission box with the full response; any other result uses the error name
    /// as the tip key.
    /// </summary>
    private void OnHandleGetMissionInfoRsp(GetDGActivityMissionInfoRsp rsp)
    {
        if (rsp.Error == ErrorID.Success)
        {
            DGMissionBox.gameObject.SetActive(true);
            DGMissionBox.SetDanceGroupMission(rsp);
        }
        else if (rsp.Error != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.Error.ToString())), null);
        }
    }

    /// <summary>
    /// Activates the box before InitDanceGroupDoodleBox runs on it.
    /// </summary>
    private void OnHandleGetDoodleInfoRsp()
    {
        DanceGroupDoodleBox.gameObject.SetActive(true);
        DanceGroupDoodleBox.InitDanceGroupDoodleBox();
    }

    /// <summary>
    /// Re-initialises the doodle box, applies the brush type that was drawn, then requests activity
    /// info, whose response switches to the Activity tab.
    /// </summary>
    private void OnHandleDrawDoodleRsp(EDGActivityDoodleBrushTypes type)
    {
        DanceGroupDoodleBox.InitDanceGroupDoodleBox();
        DanceGroupDoodleBox.FinishDrawDoodle(type);

        GetDanceGroupActivityInfoReq getActivityReq = new GetDanceGroupActivityInfoReq();
        getActivityReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(getActivityReq);
    }

    private void OnHandleGetDoodleRewardRsp()
    {
        DanceGroupDoodleBox.OnGetDoodleRewardSuccess();
    }

    /// <summary>
    /// Re-requests boom info after a reward draw; OnHandleWeekProsperousInfoRsp redraws the box
    /// only if more than two entries return.
    /// </summary>
    private void OnHandleDrawProsperousRsp()
    {
        GetDGActivityBoomInfoReq boomInfoReq = new GetDGActivityBoomInfoReq();
        boomInfoReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(boomInfoReq);
    }

    /// <summary>
    /// Hides the objects that do not belong to the mall, then gives the mall view the pay box
    /// before InitDanceGroupMall receives this window.
    /// </summary>
    private void OnHandleGetDGMallInfoRsp()
    {
        for (int i = 0; i < m_NotMallObjects.Length; i++)
        {
            m_NotMallObjects[i].SetActive(false);
        }
        MyGuildMallView.SetPayDGMallItemBox(DGPayForItemBox);
        MyGuildMallView.InitDanceGroupMall(this);
    }

    /// <summary>
    /// Refreshes only the parts that are visible; both checks go through the lazy properties, so
    /// each view is built if absent and then found inactive.
    /// </summary>
    private void OnHandleChangeMemberInfoNtf()
    {
        if (GuildActivityView.gameObject.activeSelf)
        {
            GuildActivityView.OnSetGuildSelfInfo();
        }

        if (MyGuildMallView.gameObject.activeSelf)
        {
            MyGuildMallView.ResetMerit();
        }
    }

    /// <summary>
    /// Nothing is shown on a failed purchase; on success the pay box closes, and the item id goes
    /// to the mall view only while it is active.
    /// </summary>
    private void OnHandleDGBuyItemRsp(ErrorID error, int itemId)
    {
        if (error == ErrorID.Success)
        {
            DGPayForItemBox.gameObject.SetActive(false);
            if (m_MyGuildMallView.gameObject.activeSelf)
            {
                m_MyGuildMallView.SendSaveEquipMessage(itemId);
            }
        }
    }

    /// <summary>
    /// Closes the donate box and shows both amounts in the tip, contribution first and resource
    /// second; missing keys or a null dictionary leave them at 0. With contribution 5 and resource
    /// 10 the tip receives "5" and "10"; with null it receives "0" and "0".
    /// </summary>
    private void OnHandleDGDonateRsp(Dictionary<GameResourceTypes, int> list)
    {
        SetDonateBoxViewVisible(false);
        int buildCon = 0;
        int gangCon = 0;
        if (list != null)
        {
            if (list.ContainsKey(GameResourceTypes.DanceGroupMemberContribution))
            {
                list.TryGetValue(GameResourceTypes.DanceGroupMemberContribution, out gangCon);
            }
            if (list.ContainsKey(GameResourceTypes.DanceGroupResource))
            {
                list.TryGetValue(GameResourceTypes.DanceGroupResource, out buildCon);
            }
        }
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_DonateSuccess", new string[] { gangCon.ToString(), buildCon.ToString() })), null);
    }

    /// <summary>
    /// The server countdown shows the banner with the time it carries, the same way
    /// OnHandleDismissDGRsp does.
    /// </summary>
    private void OnHandleDismissDanceGroupCountDownNtf(int leftTime)
    {
        m_DismissDGNotify.gameObject.SetActive(true);
        m_DismissDGNotify.InitDismissNotify(leftTime);
    }

    private void OnHandleCancelDismissDanceGroupNtf()
    {
        m_DismissDGNotify.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the banner and then leaves the window, the same way as after an exit or a kick.
    /// </summary>
    private void OnHandleDanceGroupDismissedNtf()
    {
        m_DismissDGNotify.gameObject.SetActive(false);
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_MyGuild);
    }

    /// <summary>
    /// Redraws the header after an authority change, the same refresh used after a badge change.
    /// </summary>
    private void OnHandleMemberAuthorityChangedNtf()
    {
        m_MyGuildInfoView.InitGuildInfo();
    }
    #endregion
}
