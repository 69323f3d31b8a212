/*
 * Drives a panel that shows one player's profile, switching among personal, couple, MMInfo and
 * photo-wall tabs and rendering 3D role models into a RawImage through a camera and a
 * RenderTexture. ShowView, or a GetPlayerAttrRsp reaching HandleGetPlayerAttrRsp, registers
 * listeners and resets the subviews. It then parents the panel under the front attach point and
 * starts a coroutine that loads animations before building the role. The State setter toggles tab
 * visibility and buttons, hides the models and cancels their repeating animations, and the tab
 * handlers then rebuild models through CreateRole. Server replies arrive as EventManager events
 * and are forwarded to the subviews; OnDisable destroys the models and releases textures and
 * animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Protocols;
using StaticData;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 个人面板
/// </summary>
public class PersonalBoardControl : MonoBehaviour
{
    #region SerializeField

    [SerializeField]
    private PersonalInfoView m_PersonalInfoView;

    [SerializeField]
    private CoupleInfoView m_CoupleInfoView;

    [SerializeField]
    private MomoInfoView m_MomoInfoView;

    [SerializeField]
    private PhotoWallInfoView m_PhotoWallInfoView;

    [SerializeField]
    private Button m_PersonalInfoBtn;

    [SerializeField]
    private Button m_CoupleInfoBtn;

    [SerializeField]
    private Button m_MomoInfoBtn;

    [SerializeField]
    private Button m_PhotoWallBtn;

    /// <summary>
    /// Its active state gates OnMomoBtnClick: while shown, the tab shows a tip instead of opening.
    /// Only RefreshMMInfoBtn sets it.
    /// </summary>
    [SerializeField]
    private Image m_MMLockImg;

    [SerializeField]
    private CoupleInputView m_InputView;

    /// <summary>
    /// With m_BottomRight, its world position is handed to CreateUIRoleCamera when the role camera
    /// is first built.
    /// </summary>
    [SerializeField]
    private RectTransform m_TopLeft;               // 缩略图左上角

    [SerializeField]
    private RectTransform m_BottomRight;           // 缩略图右下角

    /// <summary>
    /// Receives, as TargetPlayer, the model the role camera was first built for; later camera calls
    /// do not change it.
    /// </summary>
    [SerializeField]
    private FittingZoom m_FittingZoom;

    /// <summary>
    /// Instantiated afresh on every ShowUseItemView call; when it is null that call does nothing.
    /// </summary>
    [SerializeField]
    private GameObject m_UseItemPreb;

    /// <summary>
    /// Instantiated once, lazily, by the ClothView property.
    /// </summary>
    [SerializeField]
    private GameObject m_ClothViewPreb;

    /// <summary>
    /// Repeat period, in seconds, passed to InvokeRepeating for PlayAnimation1 and PlayAnimation2
    /// while both couple models are shown.
    /// </summary>
    [SerializeField]
    private int m_CoupleAnimInterval;

    [SerializeField]
    private ModifyNameView m_ModifyNameView;

    [SerializeField] 
    private ModifyOathView m_ModifyOathView;
    [SerializeField] 
    private ModifyBasicInfoView m_ModifyBasicInfoView;
    [SerializeField]
    private PicView m_PicView;
    [SerializeField] 
    private PicAddView m_PicAddView;

    /// <summary>
    /// Displays m_RenderTexture; it is shown only when it holds a texture, and InitView and
    /// ResetGamePlayerModels hide it.
    /// </summary>
    [SerializeField]
    private RawImage m_RawImage;

    /// <summary>
    /// Prefab for the small system intro popup that the SystemIntroSmall property creates on first
    /// access.
    /// </summary>
    [SerializeField] 
    GameObject m_SystemDescriptionSmallPre;
    #endregion

    private ClothView m_ClothView;
    /// <summary>
    /// Creates the cloth view under this panel on first read and returns the cached component
    /// afterwards. InitView reads it, so the prefab is instantiated the first time the board opens.
    /// </summary>
    private ClothView ClothView
    {
        get
        {
            if (m_ClothView == null)
            {
                GameObject clothView = (GameObject)Instantiate(m_ClothViewPreb);
                clothView.name = "ClothView";
                // SetParent keeps world placement by default, so the lines below reset anchored
                // position, size and scale to fit the new parent.
                clothView.transform.SetParent(m_Transform);
                clothView.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                clothView.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                clothView.transform.localScale = Vector3.one;

                m_ClothView = clothView.GetComponent<ClothView>();
            }
            return m_ClothView;
        }   
    }

    private SystemIntro m_SystemIntroSmall;
    /// <summary>
    /// Same lazy pattern as ClothView. SetViewVisible(false) reads it, so the call in Awake already
    /// instantiates this popup.
    /// </summary>
    private SystemIntro SystemIntroSmall
    {
        get
        {
            if (m_SystemIntroSmall == null)
            {
                GameObject clothView = (GameObject)Instantiate(m_SystemDescriptionSmallPre);
                clothView.transform.SetParent(base.transform);
                clothView.transform.localPosition = UnityEngine.Vector3.zero;
                clothView.transform.localScale = UnityEngine.Vector3.one;

                RectTransform rectTransform = clothView.GetComponent<RectTransform>();
                rectTransform.anchoredPosition3D = UnityEngine.Vector3.zero;
                rectTransform.sizeDelta = UnityEngine.Vector2.zero;

                m_SystemIntroSmall = clothView.GetComponent<SystemIntro>();
            }
            return m_SystemIntroSmall;
        }
    }

    /// <summary>
    /// The player currently shown. ShowView sets it only when given a non-null value,
    /// HandlePlayerChangeAttrRsp replaces it on the player's own board, and OnDisable clears it.
    /// IsSelf, the tab handlers and RefreshMMInfoBtn read its RoleId.
    /// </summary>
    public PlayerAttrData PlayerAttrData { get; private set; }

    /// <summary>
    /// Last MMInfo whose UserID matched PlayerAttrData.Puid; it decides whether the MMInfo button
    /// shows and feeds that tab's view.
    /// </summary>
    private MMInfo m_MMInfo;
    /// <summary>
    /// One cached model per sex. CreateRole reuses a cached model instead of making another, which
    /// lets the couple tab hold a male and a female model at once.
    /// </summary>
    private GamePlayer m_BoyPlayer;
    private GamePlayer m_GirlPlayer;
    /// <summary>
    /// Set by CreateRole once a model's physics has finished building and cleared by
    /// ResetGamePlayerModels. The couple pose needs both flags true, and the repeating animations
    /// check them on every tick.
    /// </summary>
    private bool m_BoyPlayerReady;
    private bool m_GirlPlayerReady;

    /// <summary>
    /// Cached in Awake; reparenting between attach points and the lazy child views use it.
    /// </summary>
    private Transform m_Transform;
    private RectTransform m_RectTransform;
    /// <summary>
    /// Fetched once with RenderTexture.GetTemporary at the RawImage's size, then reused by the role
    /// camera.
    /// </summary>
    private RenderTexture m_RenderTexture;
    /// <summary>
    /// Built once by CreateUiRoleCamera; later calls only reposition it and re-render.
    /// </summary>
    private Camera m_RoleCamera;

    #region 界面切换

    /// <summary>
    /// Stack of parents the panel can sit under. Index 0 is the current host, and
    /// SetViewVisible(true) and UnRegisterAttach read that slot.
    /// </summary>
    private List<Transform> m_AttachedPointList;
    private List<Transform> AttachedPointList
    {
        get
        {
            if (m_AttachedPointList == null)
            {
                m_AttachedPointList = new List<Transform>();
            }
            return m_AttachedPointList;
        }
    }

    /// <summary>
    /// 注册建筑页面上下文
    /// </summary>
    /// <param name="attachedPoint"></param>
    public void RegisterAttach(Transform attachedPoint)
    {
        // Null is ignored. An existing point is moved to the front and a new one is inserted
        // there, so the list never holds duplicates. Example: from [A, B], registering B gives [B,
        // A], and then registering C gives [C, B, A].
        if (attachedPoint != null)
        {
            int index = AttachedPointList.IndexOf(attachedPoint);
            if (index != -1)
            {
                if (index != 0)      // 页面之间切换
                {
                    AttachedPointList.RemoveAt(index);
                    AttachedPointList.Insert(0, attachedPoint);
                }
            }
            else
            {
                AttachedPointList.Insert(0, attachedPoint);
            }
        }
    }

    /// <summary>
    /// 取消注册建筑页面上下文
    /// </summary>
    /// <param name="attachedPoint"></param>
    public void UnRegisterAttach(Transform attachedPoint)
    {
        // After removal the panel moves under the new front entry, so at least one other point
        // must still be registered, because AttachedPointList[0] is read next.
        if (attachedPoint != null)
        {
            int index = AttachedPointList.IndexOf(attachedPoint);
            if (index >= 0)
            {
                AttachedPointList.RemoveAt(index);

                // 显示上一层上下文
                m_Transform.SetParent(AttachedPointList[0]);

                // Resetting anchored position, size delta and scale re-fits the panel inside its
                // new parent after SetParent.
                m_RectTransform.anchoredPosition3D = Vector3.zero;
                m_RectTransform.sizeDelta = Vector2.zero;
                m_Transform.localScale = Vector3.one;

                // The panel ends hidden under the previous host. Hiding also closes the small
                // intro popup and triggers the OnDisable cleanup.
                SetViewVisible(false);
            }
        }
    }

    #endregion

    #region 界面控制

    /// <summary>
    /// 显示总界面
    /// </summary>
    public void ShowView(PlayerAttrData playerAttrData)
    {
        // These three broadcasts announce the opening and switch off the rank model view and the
        // guide. OnCloseBtnClick sends the same events with inverted values, so the two lists must
        // change together.
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_PersonalBoard_OpenClose, true, MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_Rank_ChangeModelViewState, false, MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_GuideEnabled, false, MessengerMode.DONT_REQUIRE_LISTENER);
        // 注册协议接收
        RegisterEvents();
        // InitView runs before the panel becomes visible. It forces the PersonalInfo tab, destroys
        // models left from the previous player and hides every sub popup and the MMInfo button.
        InitView();
        // Reads AttachedPointList[0], so RegisterAttach must have been called at least once before
        // the board is shown.
        SetViewVisible(true);

        if (playerAttrData != null)
        {
            this.PlayerAttrData = playerAttrData;

            // The coroutine loads the board and stand animations and then builds the role. With a
            // null attr both steps are skipped and only the personal view refresh runs.
            StartCoroutine(LoadAniAndPlayer(playerAttrData));
        }
        // Asks for MMInfo only on the EPID.MOMO platform. The reply goes to OnGetMMPlayerInfo,
        // which can then reveal the MMInfo button.
        if (playerAttrData != null && PCommonLogic.PlatformID == EPID.MOMO)
        {
            PCommonLogic.GetMMPlayerInfo(playerAttrData.Puid);
        }

        // 刷新个人信息界面
        m_PersonalInfoView.RefreshView(playerAttrData);
    }

    public PersonalInfoView GetPersonalInfoView()
    {
        return m_PersonalInfoView;
    }

    /// <summary>
    /// Starts at the enum's default value. All tab switching goes through the setter below.
    /// </summary>
    private EPersonalBoardState m_State;
    private EPersonalBoardState State
    {
        get
        {
            return m_State;
        }
        set
        {
            // Setting the current value does nothing, so hiding the models and cancelling the
            // invokes happen only on a real tab change.
            if (m_State != value)
            {
                m_State = value;

                switch (value)
                {
                    // Each case shows one tab view, makes that tab's button non-interactable and
                    // the other three interactable, and refreshes the MMInfo button. It then hides
                    // the models and stops their repeating animations; callers start CreateRole
                    // afterwards to show the new tab's models.
                    case EPersonalBoardState.PersonalInfo:
                        {
                            m_PersonalInfoView.SetViewVisible(true);
                            m_CoupleInfoView.SetViewVisible(false);
                            m_MomoInfoView.SetViewVisible(false);
                            // The photo wall is toggled through its GameObject, while the other
                            // three views use their own SetViewVisible.
                            m_PhotoWallInfoView.gameObject.SetActive(false);
                            m_PersonalInfoBtn.interactable = false;
                            m_CoupleInfoBtn.interactable = true;
                            RefreshMMInfoBtn();
                            // Interactability is set even when RefreshMMInfoBtn has just hidden
                            // this button, so the button is ready if it is shown later.
                            m_MomoInfoBtn.interactable = true;
                            m_PhotoWallBtn.interactable = true;
                            // 重置GamePlayer
                            ResetGamePlayerModels();
                        }
                        break;

                    case EPersonalBoardState.CoupleInfo:
                        {
                            m_PersonalInfoView.SetViewVisible(false);
                            m_CoupleInfoView.SetViewVisible(true);
                            m_MomoInfoView.SetViewVisible(false);
                            m_PhotoWallInfoView.gameObject.SetActive(false);
                            m_PersonalInfoBtn.interactable = true;
                            m_CoupleInfoBtn.interactable = false;
                            RefreshMMInfoBtn();
                            m_MomoInfoBtn.interactable = true;
                            m_PhotoWallBtn.interactable = true;
                            // 重置GamePlayer
                            ResetGamePlayerModels();
                        }
                        break;

                    case EPersonalBoardState.MomoInfo:
                        {
                            m_PersonalInfoView.SetViewVisible(false);
                            m_CoupleInfoView.SetViewVisible(false);
                            m_MomoInfoView.SetViewVisible(true);
                            m_PhotoWallInfoView.gameObject.SetActive(false);
                            m_PersonalInfoBtn.interactable = true;
                            m_CoupleInfoBtn.interactable = true;
                            RefreshMMInfoBtn();
                            m_MomoInfoBtn.interactable = false;
                            m_PhotoWallBtn.interactable = true;
                            // 重置GamePlayer
                            ResetGamePlayerModels();
                        }
                        break;
                    case EPersonalBoardState.PhotoWallInfo:
                        {
                            m_PersonalInfoView.SetViewVisible(false);
                            m_CoupleInfoView.SetViewVisible(false);
                            m_MomoInfoView.SetViewVisible(false);
                            m_PhotoWallInfoView.gameObject.SetActive(true);
                            m_PersonalInfoBtn.interactable = true;
                            m_CoupleInfoBtn.interactable = true;
                            RefreshMMInfoBtn();
                            m_MomoInfoBtn.interactable = true;
                            m_PhotoWallBtn.interactable = false;
                            // 重置GamePlayer
                            ResetGamePlayerModels();
                        }
                        break;
                    // Reached for any enum value without a case. m_State has already been updated,
                    // but no view changes.
                    default:
                        Debug.LogError("Invalid State");
                        break;
                }
            }
        }
    }
    #endregion

    #region 事件

    public void OnPersonalBtnClick()
    {
        // Changing State first hides the models and cancels their animations; the branch below
        // then rebuilds the single model for this tab.
        if (State != EPersonalBoardState.PersonalInfo)
        {
            State = EPersonalBoardState.PersonalInfo;
            if (PlayerAttrData == null)
            {
                SendGetPlayerAttrReq(PlayerAttrData.RoleId);
            }
            else
            {
                // Refreshes from the cached attributes without a server round trip, then starts
                // CreateRole, which shows the model because the state is PersonalInfo.
                m_PersonalInfoView.RefreshView(PlayerAttrData);

                StartCoroutine(CreateRole(PlayerAttrData));
            }

        }
    }

    public void OnCoupleBtnClick()
    {
        // This handler never changes State. The couple tab opens only when HandleGetCoupleInfoRsp
        // receives a reply for the viewed player.
        if (State != EPersonalBoardState.CoupleInfo)
        {
            CoupleData myCouple = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            // Three outcomes. Viewing someone else who has no couple while the local player has
            // none opens the confession flow, from the main player to the viewed one. Any other
            // view of a player without a couple shows a tip. Otherwise couple info is requested
            // for the viewed role.
            if (PlayerAttrData.CoupleId == 0 && !IsSelf() && (myCouple == null || myCouple.CoupleId == 0))
            {
                CommonUI.Instance.ExpressLoveControl.Push(new ExpressLoveModel { ToId = PlayerAttrData.RoleId, ToName = PlayerAttrData.Name,
                    FromId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, FromName = GamePlayer.MainPlayer.PlayerAttr.AttrData.Name, IsReceive = false });
            }
            else if (PlayerAttrData.CoupleId == 0)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Couple_NoCoupleInfo"),
                                                                    string.Empty, null), null, false);
            }
            else
            {
                CoupleLogic.Instance.SendGetCoupleInfoReq(PlayerAttrData.RoleId, false);
            }

        }
    }

    public void OnMomoBtnClick()
    {
        if (State != EPersonalBoardState.MomoInfo)
        {
            // RefreshMMInfoBtn shows the lock for another player whose IsPuInfoVisible is false;
            // in that case the tab stays closed and only a tip appears.
            if (m_MMLockImg.gameObject.activeSelf)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Ta的陌陌信息保密ing...",
                                                                    string.Empty, null), null, false);
            }
            else
            {
                State = EPersonalBoardState.MomoInfo;
                // The view is filled from the cached m_MMInfo, which already exists because the
                // button is only shown once it is non-null.
                m_MomoInfoView.OnGetMoMoInfoRsp(m_MMInfo, PlayerAttrData);

                StartCoroutine(CreateRole(PlayerAttrData));
            }

        }
    }

    public void OnPhotoWallBtnClick()
    {
        if (State != EPersonalBoardState.PhotoWallInfo)
        {
            State = EPersonalBoardState.PhotoWallInfo;
            if (PlayerAttrData == null)
            {
                SendGetPlayerAttrReq(PlayerAttrData.RoleId);
            }
            else
            {
                // On this tab CreateRole builds the model but does not show it. The state is
                // neither PersonalInfo nor MomoInfo, and after ResetGamePlayerModels only one of
                // the two ready flags becomes true, so the couple branch is skipped too.
                m_PhotoWallInfoView.RefreshView(PlayerAttrData);

                StartCoroutine(CreateRole(PlayerAttrData));
            }
        }
    }

    /// <summary>
    /// Drops replies for other users by matching UserID to Puid; PlayerAttrData must be set when
    /// this event arrives.
    /// </summary>
    void OnGetMMPlayerInfo(MMInfo mmInfo)
    {
        if (PlayerAttrData.Puid == mmInfo.UserID)
        {
            m_MMInfo = mmInfo;
            RefreshMMInfoBtn();
        }
    }

    public void OnCloseBtnClick()
    {
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_PersonalBoard_OpenClose, false, MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_Rank_ChangeModelViewState, true, MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastU2UEvent<bool>(Constants.U2U_EVENT_GuideEnabled, true, MessengerMode.DONT_REQUIRE_LISTENER);
        // Deactivating the panel fires OnDisable, which destroys the models, drops PlayerAttrData
        // and releases the render texture and animations.
        SetViewVisible(false);
    }

    /// <summary>
    /// Each call overwrites the previous callbacks. InitView hides the input view again on the next
    /// open.
    /// </summary>
    public void ShowInputView(Action<string> confirmAction, Action<string> completedAction)
    {
        m_InputView.gameObject.SetActive(true);
        m_InputView.OnConfirmAction = confirmAction;
        m_InputView.OnCompletedAction = completedAction;
    }

    /// <summary>
    /// Creates a new instance under this panel on every call. If the prefab lacks UseItemControl,
    /// the instance is destroyed at once; otherwise Init receives int.MaxValue and an empty final
    /// string.
    /// </summary>
    public void ShowUseItemView(ItemStaticData itemData, string titleText, Action<int> confirmAction, string confirmText = null)
    {
        if (m_UseItemPreb != null)
        {
            GameObject useItemView = (GameObject)Instantiate(m_UseItemPreb);
            useItemView.transform.SetParent(transform);
            useItemView.transform.localPosition = UnityEngine.Vector3.zero;
            useItemView.transform.localScale = UnityEngine.Vector3.one;

            UseItemControl useItemCtrl = useItemView.GetComponent<UseItemControl>();
            if (useItemCtrl != null)
            {
                useItemCtrl.Init(itemData, int.MaxValue, titleText, confirmAction, confirmText, string.Empty);
            }
            else
            {
                Destroy(useItemView);
            }
        }
    }

    public void ShowSystemInfoView(string content)
    {
        SystemIntroSmall.ShowView(content);
    }

    /// <summary>
    /// On the couple tab the cloth view gets the couple's male and female attributes. On any other
    /// tab it gets only the viewed player, with null as the second argument.
    /// </summary>
    public void ShowClothView()
    {
        this.ClothView.gameObject.SetActive(true);
        if (State == EPersonalBoardState.CoupleInfo)
        {
            this.ClothView.ShowView(m_CoupleInfoView.CoupleData.MaleAttrData, m_CoupleInfoView.CoupleData.FemaleAttrData);
        }
        else
        {
            this.ClothView.ShowView(this.PlayerAttrData, null);
        }
    }

    public ModifyNameView GetModifyNameView()
    {
        return m_ModifyNameView;
    }

    public ModifyOathView GetModifyOathView()
    {
        return m_ModifyOathView;
    }

    public ModifyBasicInfoView GetModifyBasicInfoView()
    {
        return m_ModifyBasicInfoView;
    }

    public PicAddView GetPicAddView()
    {
        return m_PicAddView;
    }


    public PicView GetPicView()
    {
        return m_PicView;
    }

    #endregion

    #region 私有方法

    /// <summary>
    /// Compares the viewed role with the main player's role, so PlayerAttrData must be set before
    /// the call.
    /// </summary>
    public bool IsSelf()
    {
        return PlayerAttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitView()
    {
        // If the board already sits on PersonalInfo, this assignment is ignored, and the switch
        // block with its model reset does not run again.
        State = EPersonalBoardState.PersonalInfo;
        // Destroys models from the previous player before LoadAniAndPlayer requests new ones.
        ClearGamePlayerModels();
        m_InputView.gameObject.SetActive(false);
        this.ClothView.gameObject.SetActive(false);
        m_ModifyOathView.gameObject.SetActive(false);
        m_ModifyNameView.gameObject.SetActive(false);
        m_ModifyBasicInfoView.gameObject.SetActive(false);
        m_PicAddView.gameObject.SetActive(false);
        m_PicView.gameObject.SetActive(false);
        m_RawImage.gameObject.SetActive(false);
        // Runs after the State assignment, so the button starts hidden even if RefreshMMInfoBtn
        // just showed it. OnGetMMPlayerInfo shows it again when a matching reply arrives.
        m_MomoInfoBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing reparents the panel under the front attach point, but only when the parent differs,
    /// and re-fits it. Hiding closes the intro popup. Either way the final SetActive fires OnEnable
    /// or OnDisable.
    /// </summary>
    private void SetViewVisible(bool flag)
    {
        if (flag)
        {
            if (m_Transform.parent != AttachedPointList[0])
            {
                m_Transform.SetParent(AttachedPointList[0]);

                m_RectTransform.anchoredPosition3D = Vector3.zero;
                m_RectTransform.sizeDelta = Vector2.zero;
                m_Transform.localScale = Vector3.one;
            }
            // Moving to the last sibling makes the panel draw above the other UI under the same
            // parent.
            m_Transform.SetAsLastSibling();
        }
        else
        {
            SystemIntroSmall.HideView();
        }
        gameObject.SetActive(flag);
    }

    #endregion

    #region 加载界面动作图片资源

    /// <summary>
    /// 加载界面动作图片资源
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadAniAndPlayer(PlayerAttrData attrData)
    {
        // Each inner enumerator is driven by hand with MoveNext, and every step costs exactly one
        // frame whatever it yields. For example, an inner routine with five steps takes five
        // frames.
        if (attrData != null)
        {
            // The order is board animations, then stand animations, then the role model. OnDisable
            // releases both animation sets.
            IEnumerator itor = AnimationLoader.LoadPersonalBoardAni();
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = AnimationLoader.LoadPersonlAllStandAni();
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = CreateRole(attrData);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    #endregion

    #region 人物模型

    /// <summary>
    /// 创建Role模型
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateRole(PlayerAttrData attrData)
    {
        // Picks or creates the model for attrData's sex, builds its physics on the UI layer, marks
        // it ready and then decides from State what to show. A sex other than Male or Female
        // leaves player null, and the coroutine ends with no effect.
        GamePlayer player = null;
        if (attrData.Sex == ESex.Male)
        {
            // A model is created only when none is cached. It is created inactive, so it stays
            // invisible until the state checks below activate it.
            if (m_BoyPlayer == null)
            {
                // 男
                m_BoyPlayer = GamePlayer.CreatePlayerLogic(attrData);
                m_BoyPlayer.gameObject.SetActive(false);
            }
            player = m_BoyPlayer;
        }
        else if (attrData.Sex == ESex.Female)
        {
            if (m_GirlPlayer == null)
            {
                // 女
                m_GirlPlayer = GamePlayer.CreatePlayerLogic(attrData);
                m_GirlPlayer.gameObject.SetActive(false);
            }
            player = m_GirlPlayer;
        }

        if (player != null)
        {
            // The model is placed at the fixed UI model position before its physics is built.
            player.transform.position = UiPlayerModelPos.PersonalBoardPos;
            // Physics creation is stepped one frame per MoveNext, like the loaders in
            // LoadAniAndPlayer.
            IEnumerator itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (attrData.Sex == ESex.Male)
            {
                m_BoyPlayerReady = true;
            }
            else if (attrData.Sex == ESex.Female)
            {
                m_GirlPlayerReady = true;
            }

            // On the single-model tabs the model is shown only if it belongs to the player
            // currently displayed. This keeps a coroutine that finishes late for an earlier player
            // from revealing the wrong model.
            if (State == EPersonalBoardState.PersonalInfo || State == EPersonalBoardState.MomoInfo)
            {
                if (attrData.RoleId == PlayerAttrData.RoleId)
                {
                    player.gameObject.SetActive(true);
                    player.ReplayAllAccessoryAnis();
                    player.RoleAni.PlayerJustStand();
                    player.RoleAni.AddStandAction();
                    // The pose loop starts after 3 seconds and repeats every
                    // PlayerAni.s_StandActionPeriod. The IsInvoking check keeps repeated
                    // CreateRole runs from stacking loops.
                    if (!IsInvoking("PlayStandAction"))
                    {
                        InvokeRepeating("PlayStandAction", 3, PlayerAni.s_StandActionPeriod);
                    }

                    //相机
                    CreateUiRoleCamera(player);
                }
            }
            else if (m_BoyPlayerReady && m_GirlPlayerReady)
            {
                // Reached by whichever of the two couple coroutines finishes second, because only
                // then are both ready flags true; that run activates both models.
                m_BoyPlayer.gameObject.SetActive(true);
                m_BoyPlayer.ReplayAllAccessoryAnis();
                m_GirlPlayer.gameObject.SetActive(true);
                m_GirlPlayer.ReplayAllAccessoryAnis();

                // Random.Range with int bounds excludes the upper bound, so the value is 0 or 1
                // and each paired pose has even odds. The matching PlayAnimation1 or
                // PlayAnimation2 loop then fires after 3 seconds and every m_CoupleAnimInterval
                // seconds.
                int randomValue = UnityEngine.Random.Range (0,2);
                if (randomValue == 0)
                {
                    m_BoyPlayer.RoleAni.AddInStand1Ani(true);
                    m_BoyPlayer.RoleAni.AddStand1Ani(true);
                    m_GirlPlayer.RoleAni.AddInStand1Ani(false);
                    m_GirlPlayer.RoleAni.AddStand1Ani(false);
                    m_BoyPlayer.RoleAni.PlayStand1();
                    m_GirlPlayer.RoleAni.PlayStand1();
                    if (!IsInvoking("PlayAnimation1"))
                    {
                        InvokeRepeating("PlayAnimation1", 3, m_CoupleAnimInterval);
                    }
                }
                else
                {
                    m_BoyPlayer.RoleAni.AddInStand2Ani(true);
                    m_BoyPlayer.RoleAni.AddStand2Ani(true);
                    m_GirlPlayer.RoleAni.AddInStand2Ani(false);
                    m_GirlPlayer.RoleAni.AddStand2Ani(false);
                    m_BoyPlayer.RoleAni.PlayStand2();
                    m_GirlPlayer.RoleAni.PlayStand2();
                    if (!IsInvoking("PlayAnimation2"))
                    {
                        InvokeRepeating("PlayAnimation2", 3, m_CoupleAnimInterval);
                    }
                }

                //相机
                CreateUiRoleCamera(attrData.Sex == ESex.Male ? m_BoyPlayer : m_GirlPlayer);

                // Shows the RawImage only once a texture has been assigned, as CreateUiRoleCamera
                // does.
                if (m_RawImage.texture != null)
                {
                    m_RawImage.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 情侣界面状态下循环触发的动作动画
    /// </summary>
    private void PlayAnimation1()
    {
        // InvokeRepeating keeps firing until ResetGamePlayerModels cancels it, so each tick
        // re-checks the tab, the ready flags and the models.
        if (State == EPersonalBoardState.CoupleInfo)
        {
            if (m_BoyPlayerReady && m_GirlPlayerReady)
            {
                if (m_BoyPlayer != null && m_GirlPlayer != null)
                {
                    m_BoyPlayer.RoleAni.PlayInStand1();
                    m_GirlPlayer.RoleAni.PlayInStand1();
                }
            }
        }
    }

    /// <summary>
    /// 情侣界面状态下循环触发的动作动画
    /// </summary>
    private void PlayAnimation2()
    {
        if (State == EPersonalBoardState.CoupleInfo)
        {
            if (m_BoyPlayerReady && m_GirlPlayerReady)
            {
                if (m_BoyPlayer != null && m_GirlPlayer != null)
                {
                    m_BoyPlayer.RoleAni.PlayInStand2();
                    m_GirlPlayer.RoleAni.PlayInStand2();
                }
            }
        }
    }

    /// <summary>
    /// 角色摆poss动作
    /// </summary>
    private void PlayStandAction()
    {
        // Runs on every tab except the couple tab, and only for a ready model whose role is the
        // main player's. When viewing another player, the model keeps its plain stand between
        // ticks.
        if (State != EPersonalBoardState.CoupleInfo)
        {
            if (m_BoyPlayerReady && m_BoyPlayer != null)
            {
                if (m_BoyPlayer.PlayerAttr.AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    m_BoyPlayer.RoleAni.PlayStandAction();
                }
            }

            if (m_GirlPlayerReady && m_GirlPlayer != null)
            {
                if (m_GirlPlayer.PlayerAttr.AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    m_GirlPlayer.RoleAni.PlayStandAction();
                }
            }
        }
    }

    /// <summary>
    /// 销毁角色模型
    /// </summary>
    private void ClearGamePlayerModels()
    {
        // Destroys both cached models. InitView calls it on each open and OnDisable on each close;
        // neither call touches the ready flags or the invokes.
        if (m_BoyPlayer != null)
        {
            GamePlayer.DestoryGamePlayer(m_BoyPlayer);
        }
        if (m_GirlPlayer != null)
        {
            GamePlayer.DestoryGamePlayer(m_GirlPlayer);
        }
    }

    /// <summary>
    /// 隐藏角色模型并停止动作
    /// </summary>
    private void ResetGamePlayerModels()
    {
        // Hides the models instead of destroying them, so CreateRole can reuse them on the next
        // tab. It also cancels all three repeating invokes and clears both ready flags, so the
        // couple pose needs both models rebuilt again.
        if (m_BoyPlayer != null)
        {
            m_BoyPlayer.gameObject.SetActive(false);
        }
        if (m_GirlPlayer != null)
        {
            m_GirlPlayer.gameObject.SetActive(false);
        }

        if (IsInvoking("PlayAnimation1"))
        {
            CancelInvoke("PlayAnimation1");
        }
        if (IsInvoking("PlayAnimation2"))
        {
            CancelInvoke("PlayAnimation2");
        }
        if (IsInvoking("PlayStandAction"))
        {
            CancelInvoke("PlayStandAction");
        }

        m_BoyPlayerReady = false;
        m_GirlPlayerReady = false;
        m_RawImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 创建UI角色相机
    /// </summary>
    private void CreateUiRoleCamera(GamePlayer player)
    {
        // The first call builds the camera from the given player and the thumbnail corners. It
        // uses a transparent solid clear so only the model shows over the UI, a full viewport and
        // a fixed local offset, and it renders into a texture the RawImage shows. Later calls only
        // restore the offset, reset rotation and render once, using the boy model's camera if
        // present, otherwise the girl's.
        if (m_RoleCamera == null)
        {
            m_RoleCamera = player.CreateUIRoleCamera(m_TopLeft.position, m_BottomRight.position, null, EGameLayer.Player_UI);
            m_RoleCamera.clearFlags = CameraClearFlags.SolidColor;
            m_RoleCamera.backgroundColor = new Color(0, 0, 0, 0);
            m_RoleCamera.rect = new Rect(0, 0, 1, 1);
            m_RoleCamera.transform.localPosition = new Vector3(0, 1.95f, 8.02f);

            Vector2 size = m_RawImage.transform.GetComponent<RectTransform>().rect.size;
            if (m_RenderTexture == null)
            {
                // Width and height come from the RawImage rect and are truncated to int. Because
                // of the null check, the texture is fetched only once and survives later camera
                // work; OnDisable releases it but keeps the reference.
                m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
            }
            m_RoleCamera.targetTexture = m_RenderTexture;
            m_RawImage.texture = m_RenderTexture;
            // Only the player used for the first camera build becomes the zoom target.
            m_FittingZoom.TargetPlayer = player;
        }
        else
        {
            // The same offset as the first build, so the framing stays the same after a rotation
            // reset.
            m_RoleCamera.transform.localPosition = new Vector3(0, 1.95f, 8.02f);
            if (m_BoyPlayer != null && m_BoyPlayer.UIRoleCamera != null)
            {
                m_BoyPlayer.ResetUIRoleCameraRotation();
                m_BoyPlayer.UIRoleCamera.GetComponent<Camera>().Render();
            }
            else if (m_GirlPlayer != null && m_GirlPlayer.UIRoleCamera != null)
            {
                m_GirlPlayer.ResetUIRoleCameraRotation();
                m_GirlPlayer.UIRoleCamera.GetComponent<Camera>().Render();
            }
        }

        if (m_RawImage.texture != null)
        {
            m_RawImage.gameObject.SetActive(true);
        }
    }

    #endregion

    #region 协议处理

    // 获取玩家属性回应
    private void HandleGetPlayerAttrRsp(GetPlayerAttrRsp rsp)
    {
        // Only replies whose echoed useType is GetAttr and that carry an attribute dictionary are
        // handled.
        var useType = (EUseType)rsp.req.useType;
        var dict = rsp.ntf.AttrsDict;
        var playerId = rsp.req.playerId;
        var items = rsp.wishMap;

        // 获取角色属性
        if (useType == EUseType.GetAttr && null != dict)
        {
            // Builds fresh attributes from the dictionary, the requested player ID and the wish
            // map, then reopens the whole board for that player through ShowView.
            PlayerAttrData playerAttrData = new PlayerAttrData();
            playerAttrData.Merge(dict);
            playerAttrData.SetRoleId(playerId);
            playerAttrData.WishItemList = items;

            ShowView(playerAttrData);

            if(m_State == EPersonalBoardState.PhotoWallInfo)
            {
                m_PhotoWallInfoView.RefreshView(playerAttrData);
            }
        }
    }

    /// <summary>
    /// 更新刷新界面
    /// </summary>
    private void HandlePlayerChangeAttrRsp()
    {
        // Acts only on the local player's own board while it is visible. It swaps PlayerAttrData
        // for the main player's current attributes and refreshes the personal view and the MMInfo
        // lock.
        if (gameObject.activeSelf && IsSelf())
        {
            PlayerAttrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
            m_PersonalInfoView.RefreshView(GamePlayer.MainPlayer.PlayerAttr.AttrData);
            m_MomoInfoView.RefreshLockInfo(GamePlayer.MainPlayer.PlayerAttr.AttrData.IsPuInfoVisible);
        }
    }

    /// <summary>
    /// 解除情侣关系
    /// </summary>
    private void HandleBreakUpCouple()
    {
        // Clearing CoupleId locally makes OnCoupleBtnClick take its no-couple branches until new
        // attributes arrive.
        if (gameObject.activeSelf)
        {
            m_CoupleInfoView.OnGetBreakUpCoupleRsp();
            PlayerAttrData.CoupleId = 0;
        }
    }

    /// <summary>
    /// 获取情侣信息回应
    /// </summary>
    /// <param name="coupleData"></param>
    private void HandleGetCoupleInfoRsp(CoupleData coupleData)
    {
        // Accepts only a reply for the player being viewed, with a non-zero target. This is the
        // only place the board switches to the couple tab, following the request sent by
        // OnCoupleBtnClick.
        if (gameObject.activeSelf && PlayerAttrData != null
            && (coupleData != null && coupleData.TargetPlayerId != 0 && coupleData.TargetPlayerId == PlayerAttrData.RoleId))
        {
            State = EPersonalBoardState.CoupleInfo;
            m_CoupleInfoView.RefreshView(coupleData);
            // Starts two coroutines. Each sets its own ready flag, and the one that finishes
            // second shows both models through the couple branch of CreateRole.
            if (coupleData.MaleAttrData != null && coupleData.FemaleAttrData != null)
            {
                StartCoroutine(CreateRole(coupleData.MaleAttrData));
                StartCoroutine(CreateRole(coupleData.FemaleAttrData));
            }
        }
    }

    /// <summary>
    /// 获取情侣留言回应
    /// </summary>
    private void HandleGetCoupleMessageInfoRsp(int pageIndex, int totalPage, List<CoupleMsgItem> itemList)
    {
        // This and the next two handlers forward replies without checking activeSelf, unlike most
        // handlers here.
        m_CoupleInfoView.OnGetCoupleMessageInfoRsp(itemList, pageIndex, totalPage);
    }

    /// <summary>
    /// 发送情侣留言回应
    /// </summary>
    private void HandlePlayerSendCoupleMessageInfoRsp()
    {
        m_CoupleInfoView.OnGetSendMessageInfoRsp();
    }

    /// <summary>
    /// 祝福情侣回应
    /// </summary>
    private void HandlePlayerBlessForCoupleRsp(ulong coupleId, uint blessingValue)
    {
        m_CoupleInfoView.OnGetBlessRsp(coupleId, blessingValue);
    }

    /// <summary>
    /// 添加个人魅力回应
    /// </summary>
    private void HandlePlayerAddPopularityRsp(ulong targetPlayerId, uint popularityValue)
    {
        if (gameObject.activeSelf)
        {
            m_PersonalInfoView.OnGetPlayerAddPopularityRsp(targetPlayerId, popularityValue);
        }
    }

    /// <summary>
    /// 离婚回应
    /// </summary>
    private void HandlePlayerDivorceRsp()
    {
        if (gameObject.activeSelf)
        {
            m_CoupleInfoView.OnGetDivorceRsp();
        }
    }

    private void HandlePlayerDivorceNtf()
    {

    }

    /// <summary>
    /// 取消离婚回应
    /// </summary>
    private void HandlePlayerCancelDivorceRsp()
    {
        if (gameObject.activeSelf)
        {
            m_CoupleInfoView.OnGetCancelDivorceRsp();
        }
    }

    /// <summary>
    /// 更改信物回应
    /// </summary>
    private void HandlePlayerChangeOathRsp()
    {
        if (gameObject.activeSelf)
        {
            m_CoupleInfoView.OnChangeOathRsp();
        }
    }

    private void HandleAddFriendNtf(ulong id)
    {
        // Reacts only when the new friend is the player being viewed.
        if (gameObject.activeSelf && PlayerAttrData != null && id == PlayerAttrData.RoleId)
        {
            m_PersonalInfoView.OnAddFriendNtf();
        }
    }

    /// <summary>
    /// 情侣分手结婚通知
    /// </summary>
    private void HandlePlayerBreakingUpMarryNtf()
    {
        if (gameObject.activeSelf)
        {
            // Same local clearing as HandleBreakUpCouple, so the couple tab's button logic sees no
            // couple.
            m_CoupleInfoView.OnGetBreakingUpNtf();
            PlayerAttrData.CoupleId = 0;
        }
    }

    #endregion

    #region 发送请求

    /// <summary>
    /// Only playerId is filled in. HandleGetPlayerAttrRsp acts on the reply only when the echoed
    /// useType is GetAttr.
    /// </summary>
    private void SendGetPlayerAttrReq(ulong playerId)
    {
        var msg = new GetPlayerAttrReq()
        {
            playerId = playerId,
        };
        ClientNet.SendMessage(msg);
    }

    #endregion

    #region 生命周期

    private void Awake()
    {
        // Transforms are cached first because SetViewVisible and the lazy views use them.
        // Listeners are registered at startup, so replies such as GetPlayerAttrRsp can open the
        // board while it is hidden; the panel is then hidden.
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();

        // Keeps the board's GameObject alive across scene loads, which is why its listeners can
        // stay registered.
        DontDestroyOnLoad(this);
        m_IsEventsRegistered = false;
        RegisterEvents();
        SetViewVisible(false);

        m_CoupleInfoView.InitShowSystemTipAction(ShowSystemInfoView);
    }
    /// <summary>
    /// RegisterEvents is guarded by m_IsEventsRegistered, so calls from Awake, OnEnable and
    /// ShowView add each listener only once.
    /// </summary>
    void OnEnable()
    {
        RegisterEvents();
    }

    /// <summary>
    /// Tears down per-player state on every hide. It destroys the models, forgets the attributes,
    /// detaches and releases the render texture, clears the photo wall and frees the animations
    /// LoadAniAndPlayer loaded. The listeners stay registered.
    /// </summary>
    void OnDisable()
    {
        ClearGamePlayerModels();
        PlayerAttrData = null;
        m_RawImage.texture = null;
        if (m_RenderTexture != null)
            m_RenderTexture.Release();

        m_PhotoWallInfoView.ClearData();
        AnimationLoader.ReleasePersonalBoardAni();
        AnimationLoader.ReleasePersonlAllStandAni();
    }

    /// <summary>
    /// True while the listener batch below is attached; it makes registering and unregistering
    /// idempotent.
    /// </summary>
    private bool m_IsEventsRegistered;
    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvents()
    {
        // Listeners are added as one batch. UnRegisterEvents removes the same set with the same
        // type arguments, so the two lists must be changed together.
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;

            EventManager.AddL2UEventListener<CoupleData>(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, HandleGetCoupleInfoRsp);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_PlayerBreakUpCouple, HandleBreakUpCouple);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_DivorceRsp, HandlePlayerDivorceRsp);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_DivorceNtf, HandlePlayerDivorceNtf);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_PlayerSendCoupleMessageInfoRsp, HandlePlayerSendCoupleMessageInfoRsp);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_CancelDivorce, HandlePlayerCancelDivorceRsp);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_PlayerChangeOath, HandlePlayerChangeOathRsp);
            EventManager.AddL2UEventListener<int, int, List<CoupleMsgItem>>(Constants.L2U_EVENT_Couple_GetCoupleMessageInfoRsp, HandleGetCoupleMessageInfoRsp);
            EventManager.AddL2UEventListener<ulong, uint>(Constants.L2U_EVENT_Couple_PlayerBlessForCoupleRsp, HandlePlayerBlessForCoupleRsp);
            // This event is keyed by a literal name rather than a Constants field, so the removal
            // in UnRegisterEvents must use the same string.
            EventManager.AddL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", HandlePlayerChangeAttrRsp);
            EventManager.AddL2UEventListener<ulong>(Constants.L2U_EVENT_Friend_AddFriendNtf, HandleAddFriendNtf);
            EventManager.AddL2UEventListener<GetPlayerAttrRsp>(Constants.L2U_EVENT_PlayerAttr_GetPlayerAttrRsp, HandleGetPlayerAttrRsp);
            EventManager.AddL2UEventListener<ulong, uint>(Constants.L2U_EVENT_PlayerAttr_PlayerAddPopularityForSomeoneRsp, HandlePlayerAddPopularityRsp);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_PlayerBreakingUpMarryNtf, HandlePlayerBreakingUpMarryNtf);
            EventManager.AddL2UEventListener(Constants.L2U_EVENT_PlayerBuffNtf, HandlePlayerBuffNtf);
            EventManager.AddL2UEventListener<MMInfo>(Constants.L2U_EVENT_OnGetMMPlayerInfo, OnGetMMPlayerInfo);
            EventManager.AddU2UEventListener(Constants.U2U_EVENT_Role_ChangeFaceImage, RefreshFace);
            EventManager.AddL2UEventListener<Protocol>(Constants.L2U_EVENT_Wish_PlayerRemoveWishRsp, HandleRemoveWishRsp);
            EventManager.AddL2UEventListener<Protocol>(Constants.L2U_EVENT_Wish_PlayerGetWishItemRsp, HandleGetWishItemRsp);
        }
    }

    /// <summary>
    /// 取消事件
    /// </summary>
    private void UnRegisterEvents()
    {
        // Clearing the flag first lets a later RegisterEvents call attach the whole batch again.
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;

            EventManager.RemoveL2UEventListener<CoupleData>(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, HandleGetCoupleInfoRsp);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_PlayerBreakUpCouple, HandleBreakUpCouple);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_DivorceRsp, HandlePlayerDivorceRsp);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_DivorceNtf, HandlePlayerDivorceNtf);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_PlayerSendCoupleMessageInfoRsp, HandlePlayerSendCoupleMessageInfoRsp);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_CancelDivorce, HandlePlayerCancelDivorceRsp);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_PlayerChangeOath, HandlePlayerChangeOathRsp);
            EventManager.RemoveL2UEventListener<int, int, List<CoupleMsgItem>>(Constants.L2U_EVENT_Couple_GetCoupleMessageInfoRsp, HandleGetCoupleMessageInfoRsp);
            EventManager.RemoveL2UEventListener<ulong, uint>(Constants.L2U_EVENT_Couple_PlayerBlessForCoupleRsp, HandlePlayerBlessForCoupleRsp);
            EventManager.RemoveL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", HandlePlayerChangeAttrRsp);
            EventManager.RemoveL2UEventListener<ulong>(Constants.L2U_EVENT_Friend_AddFriendNtf, HandleAddFriendNtf);
            EventManager.RemoveL2UEventListener<GetPlayerAttrRsp>(Constants.L2U_EVENT_PlayerAttr_GetPlayerAttrRsp, HandleGetPlayerAttrRsp);
            EventManager.RemoveL2UEventListener<ulong, uint>(Constants.L2U_EVENT_PlayerAttr_PlayerAddPopularityForSomeoneRsp, HandlePlayerAddPopularityRsp);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_PlayerBreakingUpMarryNtf, HandlePlayerBreakingUpMarryNtf);
            EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_PlayerBuffNtf, HandlePlayerBuffNtf);
            EventManager.RemoveL2UEventListener<MMInfo>(Constants.L2U_EVENT_OnGetMMPlayerInfo, OnGetMMPlayerInfo);
            EventManager.RemoveL2UEventListener(Constants.U2U_EVENT_Role_ChangeFaceImage, RefreshFace);
            EventManager.RemoveL2UEventListener<Protocol>(Constants.L2U_EVENT_Wish_PlayerRemoveWishRsp, HandleRemoveWishRsp);
            EventManager.RemoveL2UEventListener<Protocol>(Constants.L2U_EVENT_Wish_PlayerGetWishItemRsp, HandleGetWishItemRsp);
        }
    }

    private void RefreshFace()
    {
        m_PersonalInfoView.RefreshFace();
    }

    /// <summary>
    /// The body is cast with as. A zero errorCode is treated as success and removes the wish from
    /// the personal view; any other code leaves the view unchanged.
    /// </summary>
    private void HandleRemoveWishRsp(Protocol protocol)
    {
        var rsp = protocol.GetBody() as PlayerRemoveWishRsp;
        if (rsp.errorCode == 0)
        {
            m_PersonalInfoView.RemoveWishItem(rsp.wishId);
        }
    }

    private void HandleGetWishItemRsp(Protocol protocol)
    {
        // A successful reply also removes the wish from the personal view, the same as a removal
        // reply does.
        var rsp = protocol.GetBody() as PlayerGetWishItemRsp;
        if (rsp.errorCode == 0)
        {
            m_PersonalInfoView.RemoveWishItem(rsp.wishId);
        }
    }

    

    /// <summary>
    /// 通知buff改变
    /// </summary>
    private void HandlePlayerBuffNtf()
    {
        // Refreshes buffs only on the local player's own board while it is visible.
        if (gameObject.activeSelf && IsSelf())
        {
            m_PersonalInfoView.RefreshBuff();
        }
    }

    #endregion

    #region 陌陌信息

    /// <summary>
    /// Shows the button only on the EPID.MOMO platform once a cached MMInfo has UserType
    /// NormalUser; otherwise it stays hidden. The State setter and OnGetMMPlayerInfo call this, so
    /// the button can appear after the tab is already open.
    /// </summary>
    private void RefreshMMInfoBtn()
    {
        if (PCommonLogic.PlatformID == EPID.MOMO && m_MMInfo != null && m_MMInfo.UserType == EMMUserType.NormalUser)
        {
            m_MomoInfoBtn.gameObject.SetActive(true);
            // The lock shows only for another player who keeps IsPuInfoVisible off. On the local
            // player's own board, or with no attributes yet, it stays hidden.
            if (PlayerAttrData != null && PlayerAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId && !PlayerAttrData.IsPuInfoVisible)
            {
                m_MMLockImg.gameObject.SetActive(true);
            }
            else
            {
                m_MMLockImg.gameObject.SetActive(false);
            }
        }
        else
        {
            m_MomoInfoBtn.gameObject.SetActive(false);
        }
    }
    #endregion
}
