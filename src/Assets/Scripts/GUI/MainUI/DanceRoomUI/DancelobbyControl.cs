/*
 * Drives the dance lobby window: a paged room list fetched from the server, entry points for
 * creating and joining rooms, and a 3D preview of the main player drawn into a RawImage.
 * PrepareToShow registers event listeners, attaches the shared CommonUI widgets and resets state.
 * It then initialises the filter, whose reset filter reaches OnHandleRoomFilter and triggers the
 * first list request; AlreadyHide reverses all of this and frees the model. Every list request
 * sends CurrentPage together with m_CurFilterList. The response overwrites the page numbers,
 * updates the arrow buttons and fills pooled DanceRoomItem objects. Update repeats the request
 * every 10 seconds while the window is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Protocols;
using Error = Protocols.Error;
using System;

public class DanceLobbyControl : UIWindow
{
    /// <summary>
    /// Upper bound of rooms displayed per page; a response with more entries is logged as an error
    /// and cut to this many.
    /// </summary>
    private const int ItemCountPerPage = 6;

    [SerializeField]
    private CreateRoomUI m_CreateRoomUI;
    [SerializeField]
    private DanceRoomFilter m_DanceRoomFilter;
    [SerializeField]
    private PasswordUI m_PasswordUI;
    [SerializeField]
    private InputField m_RoomNo;
    [SerializeField]
    private Transform m_MenuBarAttachPoint;          // MenuBar pos
    [SerializeField]
    private Transform m_ChatAttachPoint;             // MiniChat pos
    [SerializeField]
    private Transform m_MsgBoxAttachPoint;           // MsgBox pos
    [SerializeField]
    private RectTransform m_BtnCreate;

    [SerializeField]
    private Transform m_TopLeftShowModel;
    [SerializeField]
    private Transform m_BottomRightShowModel;
    [SerializeField]
    private FittingZoom m_FittingZoom;

    [SerializeField]
    private RawImage m_ModelView;

    [SerializeField]
    private PageScrollRect m_PageScrollRect;
    [SerializeField]
    private Transform m_DanceRoomGrid;
    [SerializeField]
    private DanceRoomItem m_PreDanceRoomItem;

    [SerializeField]
    private Text m_TxtPageNum;
    [SerializeField]
    private Image m_HightLightPre;
    [SerializeField]
    private ButtonScale m_BtnScalePre;
    [SerializeField]
    private Image m_HightLightNext;
    [SerializeField]
    private ButtonScale m_BtnScaleNext;

    private const float m_FixedTime = 10f;
    /// <summary>
    /// Seconds left until the next automatic list request. Manual refreshes and paging do not reset
    /// it, so an automatic request can follow one of them shortly after.
    /// </summary>
    private float m_CountDown = m_FixedTime;

    private RenderTexture m_RenderTexture;
    private GamePlayer m_Player;

    /// <summary>
    /// Join request from the last "scene full" failure, kept so OnYesClick can resend it as a
    /// different status.
    /// </summary>
    private PlayerJoinSceneReq m_MsgBack;

    private List<SceneListFilterCond> m_CurFilterList = new List<Protocols.SceneListFilterCond>();

    /// <summary>
    /// One-based page numbers. The server response overwrites both values and clamps them to at
    /// least 1.
    /// </summary>
    private int m_CurrentPage = 1;
    private int m_TotalPage = 1;
    private int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }
        set
        {
            m_CurrentPage = value;
        }
    }

    private List<DanceRoomItem> m_ItemList = new List<DanceRoomItem>();

    /// <summary>
    /// 刷新房间列表
    /// </summary>
    private void Update()
    {
        // Counts down by frame time. When it reaches zero the current page is requested again with
        // the current filter and the timer restarts at 10 seconds.
        m_CountDown -= Time.deltaTime;
        if (m_CountDown <= 0)
        {
            SendRoomListReq();
            m_CountDown = m_FixedTime;
        }
    }

    protected override void OnDoEnable()
    {
        // Registers ShowGuide to answer the create-room guide step triggered later in ReadyToShow.
        GuideData.Instance.RegisterResponse(EGuideStep.CreateWaitRoom_ClickCreate, ShowGuide);
    }

    protected override void PrepareToShow(object uiData)
    {
        // These listener registrations must be matched one for one by the removals in AlreadyHide,
        // using the same event names and payload types.
        EventManager.AddL2UEventListener<Error.ErrorID>("L2U_Scene_PlayerCreateRsp", OnHandleCreateSceneRsp);
        EventManager.AddL2UEventListener<SceneBriefInfoListRsp>("L2U_Scene_BriefInfoListRsp", OnHandleSceneBriefInfoList);
        EventManager.AddL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
        EventManager.AddL2UEventListener<int>("L2U_Scene_RequirePwdNtf", OnHandleRequirePwdRsp);
        EventManager.AddU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);
        EventManager.AddL2UEventListener<Error.ErrorID>("L2U_Scene_PlayerQuickJoinSceneFailRsp", OnHandelQuickJoinSceneFailRsp);

        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);

        CommonUI.Instance.MenuBar.AttachTo(m_MenuBarAttachPoint, false);
        CommonUI.Instance.MiniChatControl.AttachTo(m_ChatAttachPoint, false);
        CommonUI.Instance.HalfChatControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.MsgBoxBtn.AttachTo(m_MsgBoxAttachPoint, false);
        CommonUI.Instance.MsgBox.AttachTo(UICanvas.transform);
        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform);
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform);
        CommonUI.Instance.BuffTips.AttachTo(UICanvas.transform);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);

        m_ModelView.gameObject.SetActive(false);
        m_PasswordUI.gameObject.SetActive(false);
        m_CreateRoomUI.Hide();
        // Restarts the poll timer and page before InitFilter runs. The list-response listener is
        // already registered above, so the reply to the request issued through the filter's
        // OnHandleRoomFilter call is handled.
        m_CountDown = m_FixedTime;
        CurrentPage = 1;
        m_DanceRoomFilter.InitFilter();

        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;
    }

    protected override void ReadyToShow(object uiData)
    {
        CommonUI.Instance.MenuBar.ShowUI(null, null, false);
        CommonUI.Instance.MiniChatControl.ShowUI(null, null, false);
        CommonUI.Instance.MsgBoxBtn.ShowUI(null, null, false);

        // Page swipes go through the same bounds-checked handlers as the arrow buttons.
        m_PageScrollRect.OnGoPrePageAction = OnDragPrePage;
        m_PageScrollRect.OnGoNextPageAction = OnDragNextPage;

        // The preview model is built over several frames while the window is already showing.
        StartCoroutine(CreateRole());

        GuideData.Instance.Trigger(EGuideStep.CreateWaitRoom_ClickCreate);
    }

    protected override void AlreadyHide()
    {
        EventManager.RemoveL2UEventListener<Error.ErrorID>("L2U_Scene_PlayerCreateRsp", OnHandleCreateSceneRsp);
        EventManager.RemoveL2UEventListener<SceneBriefInfoListRsp>("L2U_Scene_BriefInfoListRsp", OnHandleSceneBriefInfoList);
        EventManager.RemoveL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
        EventManager.RemoveL2UEventListener<int>("L2U_Scene_RequirePwdNtf", OnHandleRequirePwdRsp);
        EventManager.RemoveU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);
        EventManager.RemoveL2UEventListener<Error.ErrorID>("L2U_Scene_PlayerQuickJoinSceneFailRsp", OnHandelQuickJoinSceneFailRsp);

        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);

        CommonUI.Instance.MenuBar.Free();
        CommonUI.Instance.MiniChatControl.Free();
        CommonUI.Instance.HalfChatControl.Free();
        CommonUI.Instance.EmotionPopupControl.Free();
        CommonUI.Instance.MsgBoxBtn.Free();
        CommonUI.Instance.MsgBox.Free();
        CommonUI.Instance.CommonRecord.Free();
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.BuffTips.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();

        // 释放模型
        if (IsInvoking("PlayStandAction"))
        {
            CancelInvoke("PlayStandAction");
        }
        AnimationLoader.ReleasePersonlAllStandAni();
        GamePlayer.DestoryGamePlayer(m_Player);
        m_ModelView.texture = null;
        if (m_RenderTexture != null)
            m_RenderTexture.Release();

        HideGuide();
    }

    public void ShowGuide()
    {
        // StartCoroutine is only called while the object is active, because Unity cannot start a
        // coroutine on an inactive GameObject.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DrawGuide());
        }
    }

    private void HideGuide()
    {
        // Frees the shared guide only if it is showing and parented to this canvas, so a guide
        // owned by another window is left alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf
            && CommonUI.Instance.CommonGuide.transform.parent == UICanvas.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    public void OnClickCreateRoom()
    {
        m_CreateRoomUI.Show();
        HideGuide();
    }

    public void OnClickQuickJoin()
    {
        // With no DanceRoomItem created yet there is nothing to quick-join, so the create-room
        // dialog opens instead of sending a request.
        if (m_ItemList.Count == 0)
        {
            m_CreateRoomUI.Show();
            HideGuide();
        }
        else
        {
            SceneLogic.Instance.PlayerQuickJoinSceneReq();
        }
    }

    private void PlayStandAction()
    {
        m_Player.RoleAni.PlayStandAction();
    }

    public void OnClickBackToWorld()
    {
        UIManager.HideUI(EWndID.UI_DanceLobby);
        GamePlayer.MainPlayer.DestroyUIRoleCamera();
        // The world camera is reset only when the current scene carries a WorldScene component;
        // the leave request is sent either way.
        var world = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (world != null)
            world.ResetCamera(EWndID.UI_World, true);

        SceneLogic.Instance.PlayerLeaveSceneReq(true);
    }

    public void OnClickJoinByRoomNo()
    {
        int result = 0;
        // Only a text that parses as Int32 is sent. For example "0042" becomes 42, while an empty
        // or non-numeric text shows the "SceneNumberIsEmpty" tip.
        if (Int32.TryParse(m_RoomNo.text, out result))
        {
            SceneLogic.Instance.PlayerTryJoinSceneReq(result);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("SceneNumberIsEmpty")), null, false);
        }
        // The input is cleared whether or not the number parsed.
        m_RoomNo.text = string.Empty;
    }

    public void OnHandleRoomFilter(List<SceneListFilterCond> list)
    {
        // A new filter always restarts at page 1. The list is copied rather than kept, and null
        // means no conditions.
        CurrentPage = 1;
        m_CurFilterList.Clear();
        if (list != null)
            m_CurFilterList.AddRange(list);
        SendRoomListReq();
    }

    public void OnDragNextPage()
    {
        // The page is moved locally before the reply arrives and is overwritten by curPageIndex
        // when it does, so it stays within 1..m_TotalPage.
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage += 1;
            SendRoomListReq();
        }
    }

    public void OnDragPrePage()
    {
        if (CurrentPage > 1)
        {
            CurrentPage -= 1;
            SendRoomListReq();
        }
    }

    public void OnClickRefreshPage()
    {
        SendRoomListReq();
    }

    private void RefreshPageStatus()
    {
        m_TxtPageNum.text = CurrentPage + "/" + m_TotalPage;
        // Arrow state by position: total 1 disables both, the last page enables only the previous
        // arrow, page 1 only the next arrow, and middle pages both. For 3 pages, page 1 gives next
        // only, page 2 both, and page 3 previous only.
        if (m_TotalPage == 1)
        {
            m_HightLightPre.gameObject.SetActive(false);
            m_BtnScalePre.enabled = false;
            m_HightLightNext.gameObject.SetActive(false);
            m_BtnScaleNext.enabled = false;
        }
        else
        {
            if (CurrentPage == m_TotalPage)
            {
                m_HightLightPre.gameObject.SetActive(true);
                m_BtnScalePre.enabled = true;
                m_HightLightNext.gameObject.SetActive(false);
                m_BtnScaleNext.enabled = false;
            }
            else if (CurrentPage == 1)
            {
                m_HightLightPre.gameObject.SetActive(false);
                m_BtnScalePre.enabled = false;
                m_HightLightNext.gameObject.SetActive(true);
                m_BtnScaleNext.enabled = true;
            }
            else
            {
                m_HightLightPre.gameObject.SetActive(true);
                m_BtnScalePre.enabled = true;
                m_HightLightNext.gameObject.SetActive(true);
                m_BtnScaleNext.enabled = true;
            }
        }
    }

    private void SendRoomListReq()
    {
        SceneLogic.Instance.SceneBriefInfoListReq(CurrentPage, m_CurFilterList);
    }

    private void OnHandleSceneBriefInfoList(SceneBriefInfoListRsp msg)
    {
        // The server's values win over the locally stepped page. A total or index of 0 or less
        // becomes 1, so an empty list shows "1/1".
        m_TotalPage = msg.totalPageCount;
        if (m_TotalPage <= 0)
            m_TotalPage = 1;
        CurrentPage = msg.curPageIndex;
        if (CurrentPage <= 0)
            CurrentPage = 1;

        RefreshPageStatus();
        RefreshView(msg.listSceneInfo);
    }

    private void RefreshView(List<SceneBriefInfoNtf> infoList)
    {
        HideAllItems();
        if (infoList != null)
        {
            int count = infoList.Count;
            // Entries beyond the page size are dropped rather than given extra items.
            if (count > ItemCountPerPage)
            {
                Debug.LogError("one page room is large than " + ItemCountPerPage + "    count: " + count);
                count = ItemCountPerPage;
            }
            for (int i = 0; i < count; i++)
            {
                if (i < m_ItemList.Count)
                {
                    DanceRoomItem item = m_ItemList[i];
                    // The as cast yields null for an element that is not a DanceSceneBriefInfoNtf,
                    // and that null is passed to RefreshUI.
                    var info = infoList[i] as DanceSceneBriefInfoNtf;
                    item.RefreshUI(info);
                }
                else
                {
                    // The pool only grows. New items are parented to the grid with their scale and
                    // local position reset, and items past count stay hidden from HideAllItems.
                    GameObject go = Instantiate(m_PreDanceRoomItem.gameObject) as GameObject;
                    go.name = "DanceRoomItem" + i;
                    go.transform.SetParent(m_DanceRoomGrid);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    DanceRoomItem item = go.GetComponent<DanceRoomItem>();
                    var info = infoList[i] as DanceSceneBriefInfoNtf;
                    item.RefreshUI(info);
                    m_ItemList.Add(item);
                }
            }
        }
    }

    private void HideAllItems()
    {
        if (m_ItemList != null)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].gameObject.SetActive(false);
            }
        }
    }

    private void DestroyAllItems()
    {
        if (m_ItemList != null)
        {
            // Destroys from the end, then empties the list so no destroyed item is reused.
            for (int i = m_ItemList.Count - 1; i >= 0; i--)
            {
                Destroy(m_ItemList[i].gameObject);
            }
            m_ItemList.Clear();
        }
    }

    private void OnHandleCreateSceneRsp(Protocols.Error.ErrorID error)
    {
        // Success is silent. Any other error is shown as a bubble tip keyed by the error's enum
        // name.
        if (error == Error.ErrorID.Success)
            return;

        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(error.ToString()), false);
    }

    private void OnHandelQuickJoinSceneFailRsp(Protocols.Error.ErrorID errorId)
    {
        // Any failed quick join falls back to opening the create-room dialog.
        if (errorId != Error.ErrorID.Success)
        {
            m_CreateRoomUI.Show();
        }
    }

    private void OnHandleRequirePwdRsp(int sceneId)
    {
        m_PasswordUI.ShowUI(sceneId);
    }

    private void OnPlayerJoinSceneReqFailRsp(PlayerJoinSceneReqFailRsp msg)
    {
        // Only a "scene full" error on a spectator request is turned into a yes/no prompt. Every
        // other failure shows an OK box keyed by the error name.
        if (msg.errorCode == Error.ErrorID.SceneIsFullOfStatus && msg.req.status == (int)Player.EStatus.FineArts_Lookon)
        {
            m_MsgBack = msg.req;
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("AudienceJoinScene")), OnYesClick, null, false);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(msg.errorCode.ToString())), null, false);
        }
    }

    private void OnYesClick()
    {
        // Resends the same stored request object with its status changed from spectator to
        // FineArts_PlayerWithoutPrepare.
        m_MsgBack.status = (int)Player.EStatus.FineArts_PlayerWithoutPrepare;
        ClientNet.SendMessage(m_MsgBack);
    }

    // 响应引导开关
    void HandleGuideEnabled(bool flag)
    {
        // The guide follows the global guide switch: on shows it again, off frees it.
        if (flag)
        {
            ShowGuide();
        }
        else
        {
            HideGuide();
        }
    }

    IEnumerator CreateRole()
    {
        IEnumerator itor = null;
        // The logic player is created only once and kept across showings; the physical model is
        // built again on every call.
        if (m_Player == null)
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        {
            // Steps the loader one MoveNext per frame, so creation is spread over frames without
            // blocking.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // The camera is framed between the two marker transforms and clears to fully transparent
        // black, so only the model shows in the RawImage.
        Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);
        m_Player.transform.position = UiPlayerModelPos.DanceLobbyPos;
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);
        roleCamera.rect = new Rect(0, 0, 1, 1);
        m_FittingZoom.TargetPlayer = m_Player;

        m_Player.RoleAni.PlayerJustStand();

        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // The texture takes the RawImage's rect size truncated to whole pixels, for example 512.7
        // becomes 512. It is created only once and then reused.
        if (m_RenderTexture == null)
            m_RenderTexture = new RenderTexture((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        roleCamera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);

        itor = AnimationLoader.LoadPersonlAllStandAni();
        {
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        m_Player.RoleAni.AddStandAction();
        // Starts playing stand actions 3 seconds later and repeats them every s_StandActionPeriod.
        // The IsInvoking check prevents a second schedule if this coroutine runs again.
        if (!IsInvoking("PlayStandAction"))
            InvokeRepeating("PlayStandAction", 3, PlayerAni.s_StandActionPeriod);
    }

    IEnumerator DrawGuide()
    {
        // Waits one frame, then shows the highlight on the create button only if the guide is
        // still at the create-room step.
        yield return null;

        if (GuideData.Instance.CurrentStep == EGuideStep.CreateWaitRoom_ClickCreate)
        {
            CommonUI.Instance.CommonGuide.ShowUI(UICanvas.transform, new GuidePosData[] { new GuidePosData(m_BtnCreate.position, m_BtnCreate.rect) }, true);
        }
    }
}
