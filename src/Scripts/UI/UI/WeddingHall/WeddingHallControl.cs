/*
 * Runs the wedding hall window: a paged grid of wedding rooms, plus joining a room by number,
 * entering one's own room, creating a room or returning to the world. ReadyToShow sets the waiting
 * state, hooks the page-scroll callbacks and requests page 1. Rooms arrive through the
 * L2U_Scene_BriefInfoListRsp event, which updates the page counters and refills the grid. Update
 * requests the current page again every 10 seconds. Listeners are added in OnDoEnable and removed
 * with the same handlers in OnDoDisable. Join failures, password requests and create results also
 * arrive as events and appear as tips or sub-panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Collections.Generic;
using Protocols.Error;

public class WeddingHallControl : UIWindow 
{
    [SerializeField] GridLayoutGroup m_WeddingRoomGridLayout;
    [SerializeField] Text m_TxtPage;
    [SerializeField] InputField m_InputRoomNum;
    [SerializeField] GameObject m_PreWeddingRoomItem;
    [SerializeField] WeddingRoomCreateControl m_WeddingRoomCreateControl;
    [SerializeField] PasswordUIControl m_PasswordUIControl;
    [SerializeField] PageScrollRect m_PageScrollRect;
    
    /// <summary>
    /// Grid items move between these two: shown items in the list, recycled ones in the pool.
    /// AlreadyHide destroys only the shown list.
    /// </summary>
    List<WeddingRoomItem> m_WeddingRoomItemPool = new List<WeddingRoomItem>();
    List<WeddingRoomItem> m_WeddingRoomItemList = new List<WeddingRoomItem>();
    
    /// <summary>
    /// Pages are 1-based. The total is kept at 1 or more, so an empty hall reads "1/1".
    /// </summary>
    int m_CurPageIndex = 1;
    int m_TotalPageCount = 1;

    /// <summary>
    /// Seconds left until the next automatic list request. Paging does not reset it, so an
    /// automatic refresh may follow a page change sooner than 10 seconds.
    /// </summary>
    float m_RefreshTime = 10.0f;

    /// <summary>
    /// Every opening starts on page 1 with an empty room number and both sub-panels closed.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        m_WeddingRoomCreateControl.gameObject.SetActive(false);
        m_PasswordUIControl.gameObject.SetActive(false);

        m_InputRoomNum.text = string.Empty;
        m_CurPageIndex = 1;
        m_TotalPageCount = 1;
        SetPage();
    }

    protected override void ReadyToShow(object uiData)
    {
        // Waiting lasts until a wedding-type list response switches the state to Ready.
        ChangeUIState(EUIState.Waiting);
        m_PageScrollRect.OnGoPrePageAction = OnPreviousPage;
        m_PageScrollRect.OnGoNextPageAction = OnNextPage;
        ReqWeddingRoomList(1);
    }

    protected override void AlreadyHide()
    {
        // Each shown item is cleared and destroyed. Entries that compare null, such as
        // already-destroyed objects, are only removed from the list.
        while (m_WeddingRoomItemList.Count > 0)
        {
            WeddingRoomItem item = m_WeddingRoomItemList[0];
            m_WeddingRoomItemList.RemoveAt(0);

            if (item != null)
            {
                item.ClearData();
                GameObject.Destroy(item.gameObject);
            }
        }
    }

    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener<ErrorID>("L2U_Scene_PlayerCreateRsp", OnHandleCreateSceneRSP);
        EventManager.AddL2UEventListener<Protocols.SceneBriefInfoListRsp>("L2U_Scene_BriefInfoListRsp", OnHandleSceneBriefInfoListRsp);
        EventManager.AddL2UEventListener<ErrorID>("L2U_Scene_PlayerTryJoinSceneRsp", OnHandleTryJoinSceneRsp);
        EventManager.AddL2UEventListener<Protocols.PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnHandleJoinScenereqFailRsp);
        EventManager.AddL2UEventListener<int>("L2U_Scene_RequirePwdNtf", OnHandleRequirePasswordNTF);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_Scene_PlayerCreateRsp", OnHandleCreateSceneRSP);
        EventManager.RemoveL2UEventListener<Protocols.SceneBriefInfoListRsp>("L2U_Scene_BriefInfoListRsp", OnHandleSceneBriefInfoListRsp);
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_Scene_PlayerTryJoinSceneRsp", OnHandleTryJoinSceneRsp);
        EventManager.RemoveL2UEventListener<Protocols.PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnHandleJoinScenereqFailRsp);
        EventManager.RemoveL2UEventListener<int>("L2U_Scene_RequirePwdNtf", OnHandleRequirePasswordNTF);
    }
    void Update()
    {
        // Counts down by frame time; once it drops below zero, the page the user is on is
        // requested again and the timer restarts at 10.
        m_RefreshTime -= Time.deltaTime;
        if (m_RefreshTime < 0.0f)
        {
            ReqWeddingRoomList(m_CurPageIndex);
            m_RefreshTime = 10.0f;
        }
    }

    #region Join Wedding Room
    public void TryjoinWeddingRoom(Protocols.WeddingSceneInfoNtf info)
    {
        if (info != null)
        {
            TryJoinWeddingRoomByIndex(info.sceneIndex);
        }
    }

    public void TryJoinWeddingRoomByIndex(int sceneIndex)
    {
        SceneLogic.Instance.PlayerTryJoinSceneReq(sceneIndex);
    }

    /// <summary>
    /// The server names the scene that needs a password, and the prompt later sends the join for
    /// that id.
    /// </summary>
    private void OnHandleRequirePasswordNTF(int sceneId)
    {
        m_PasswordUIControl.OnPrepareShow(sceneId);
    }

    private void OnHandleJoinScenereqFailRsp(Protocols.PlayerJoinSceneReqFailRsp rsp)
    {
        if (rsp.errorCode != ErrorID.Success)
        {
            string strTips = string.Empty;
            // A full status count offers to join as audience instead. The Yes callback gets
            // rsp.req.sceneId as an object, and JoinWeddingRoomAudiance casts it back to int.
            if(rsp.errorCode == ErrorID.OverMaxStatusCount)
            {
                strTips = SystemTips.GetTipsContent("Wedding_AudianceJoinRoom");
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(strTips, string.Empty, null), JoinWeddingRoomAudiance, rsp.req.sceneId);
            }
            else if (rsp.errorCode == ErrorID.SceneIsNotValid)
            {
                strTips = SystemTips.GetTipsContent("Wedding_SceneIsNotValid");
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(strTips, string.Empty, null), null);
            }
            else
            {
                // Any other code uses its enum member name as the tips key.
                strTips = SystemTips.GetTipsContent(rsp.errorCode.ToString());
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(strTips, string.Empty, null), null);
            }
        }
    }

    private void OnHandleTryJoinSceneRsp(ErrorID error)
    {
        if (error != ErrorID.Success)
        {
            string strTips = SystemTips.GetTipsContent(error.ToString());
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(strTips, string.Empty, null), null);
            Debug.LogError(error.ToString());
        }
    }
    private void JoinWeddingRoomAudiance(object sceneId)
    {
        // Sends the password stored in WeddingRoomLogic with the Audiance sub-join type.
        SceneLogic.Instance.PlayerJoinSceneReq((int)sceneId, WeddingRoomLogic.Instance.m_WeddingRoomPassword, (int)EPlayerSubJoinType.Audiance);
    }
    #endregion 

    #region Responses
    private void OnHandleSceneBriefInfoListRsp(Protocols.SceneBriefInfoListRsp rsp)
    {
        // List responses for other lobby scene types share this event and are ignored, so the
        // window stays as it is.
        if (rsp.lobbySceneType == (int)ESceneType.Wedding)
        {
            ChangeUIState(EUIState.Ready);

            m_CurPageIndex = rsp.curPageIndex;
            m_TotalPageCount = rsp.totalPageCount;
            // A total of 0 is raised to 1, so the label reads "1/1" and OnNextPage stays blocked.
            if (m_TotalPageCount <= 1)
            {
                m_TotalPageCount = 1;
            }
            SetPage();
            RefreshGridData(rsp.listSceneInfo);
        }
    }

    private void OnHandleCreateSceneRSP(ErrorID errorID)
    {
        string strTips = string.Empty;
        if (errorID != ErrorID.Success)
        {
            // ItemNotEnough is matched by its enum name. It hands the create-room item to the
            // shopping cart flow and returns without showing a tip.
            if (errorID.ToString() == "ItemNotEnough")
            {
                ShoppingCartLogic.Instance.HandleItemNotEnough(ServerSetting.CoupleSetting.createWeddingSceneItemId);
                return;
            }
            else
            {
                strTips = SystemTips.GetTipsContent(errorID.ToString());
            }
        }
        else
        {
            // Success shows this fixed English text instead of a tips entry.
            strTips = "Too many couples have signed up for the ceremony. Please start your ceremony within 2 hr.";
        }
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(strTips, string.Empty, null), null);
    }
    #endregion 

    #region  按钮

    public void OnBackToWorld()
    {
        // Hides the hall, resets the world camera if the current scene has a WorldScene, then asks
        // to leave the scene.
        UIManager.HideUI(EWndID.UI_WeddingHall);

        WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (worldScene != null)
        {
            worldScene.ResetCamera(EWndID.UI_World, true);
        }
        SceneLogic.Instance.PlayerLeaveSceneReq(true);
    }

    //加入指定的婚礼会场
    public void OnEnterSelectedWeddingRoom()
    {
        int roomNum = 0;
        // Empty or non-numeric input is ignored with no tip. A parsed number is used directly as
        // the scene index, e.g. "12" tries index 12.
        if (int.TryParse(m_InputRoomNum.text, out roomNum))
        {
            TryJoinWeddingRoomByIndex(roomNum);
        }
    }

    //进入自己的会场
    public void OnEnterMyWeddingRoom()
    {
        PlayerJoinMyWeddingSceneReq req = new PlayerJoinMyWeddingSceneReq();
        ClientNet.SendMessage(req);
        // Waits for either the join failure response or the join response.
        NetWaitControl.StartWaiting(new Protocols.ProtoID[] { Protocols.ProtoID.CMD_SCENE_JOINSCENE_REQ_FAIL_RSP, Protocols.ProtoID.CMD_SCENE_PLAYER_JOIN_SCENE_RSP });
    }

    public void OnCreateWeddingRoom()
    {
        m_WeddingRoomCreateControl.PrepareToShow();
    }
    #endregion 

    #region  Grid
    /// <summary>
    /// The current index changes only when the response arrives. So two quick next-page clicks both
    /// request m_CurPageIndex + 1, not two pages ahead.
    /// </summary>
    void ReqWeddingRoomList(int page)
    {
        SceneLogic.Instance.SceneBriefInfoListReq(page, null);
    }

    public void OnPreviousPage()
    {
        // Page 1 is the lower bound, so going back from page 1 sends nothing.
        if(m_CurPageIndex > 1)
        {
            ReqWeddingRoomList(m_CurPageIndex - 1);
        }
    }

    public void OnNextPage()
    {
        if (m_CurPageIndex < m_TotalPageCount)
        {
            ReqWeddingRoomList(m_CurPageIndex+1);
        }
    }

    void SetPage()
    {
        // E.g. page 2 of 5 reads "2/5".
        m_TxtPage.text = m_CurPageIndex + "/" + m_TotalPageCount;
    }

    /// <summary>
    /// Recycles items the same way as the guest list: shown items are moved to the end of the grid,
    /// pooled and cleared. Then one item per room is taken from the pool front or newly
    /// instantiated. Each entry is cast with "as", so an entry that is not a WeddingSceneInfoNtf
    /// reaches RefreshData as null.
    /// </summary>
    void RefreshGridData(List<Protocols.SceneBriefInfoNtf> infoList)
    {
        while (m_WeddingRoomItemList.Count > 0)
        {
            WeddingRoomItem item = m_WeddingRoomItemList[0];
            m_WeddingRoomItemList.RemoveAt(0);

            if (item != null)
            {
                item.transform.SetAsLastSibling();
                m_WeddingRoomItemPool.Add(item);
                item.ClearData();
            }
        }

        for (int i = 0; i < infoList.Count; ++i)
        {
            WeddingRoomItem item = null;
            if (m_WeddingRoomItemPool.Count > 0)
            {
                item = m_WeddingRoomItemPool[0];
                m_WeddingRoomItemPool.RemoveAt(0);
            }
            else
            {
                GameObject itemObj = GameObject.Instantiate(m_PreWeddingRoomItem) as GameObject;
                item = itemObj.GetComponent<WeddingRoomItem>();

                item.InitTemplate(m_WeddingRoomGridLayout.transform, this);
            }

            item.RefreshData(infoList[i] as Protocols.WeddingSceneInfoNtf);
            m_WeddingRoomItemList.Add(item);
        }
    }

    #endregion 
    
}
