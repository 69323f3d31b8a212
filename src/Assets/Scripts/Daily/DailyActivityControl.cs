/*
 * Drives the daily activity window. On each state notification it reads the activity data and
 * updates the points text, the reset hour and the progress bar. On the first pass it builds the
 * chest row and the target list, and afterwards it only refreshes them. Chest clicks fill pooled
 * reward items into a preview box, GetReward sends the claim and shows the result, and
 * CollectionRewardItem hands the items back to the pools. Target rows route their go button
 * through OnClickElementGo to other windows, using coroutines that wait for the destination before
 * acting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;

public class DailyActivityControl : UIWindow {

    [SerializeField] private Text            m_CurActivity;
    [SerializeField] private Text            m_ResetTime;

    [SerializeField] private Image           m_Progressbar;

    [SerializeField] private GameObject      m_DailyActivityEleParent;
    [SerializeField] private GameObject      m_DailyActivityElePrefab;

    [SerializeField] private GameObject      m_ChestParent;
    [SerializeField] private GameObject      m_ChestPrefab;

    [SerializeField] private DailyRewardTipBox      m_DailyRewardTipBox;
    [SerializeField] private DailyRewardBox         m_DailyRewardBox;
    [SerializeField] private GameObject      m_RewardItemPrefab;
    [SerializeField] private Transform       m_TemporaryParent;

    [SerializeField] private GameObject         m_SystemDescriptionPre;
    private SystemIntro                         m_SystemIntro;
    /// <summary>
    /// Created on first use as a child of this window, with zero position and zero size delta so it
    /// matches its anchor rectangle; later calls return the same instance.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get
        {
            if (null == m_SystemIntro)
            {
                GameObject introView = (GameObject)Instantiate(m_SystemDescriptionPre);
                introView.transform.SetParent(this.transform);
                introView.transform.localPosition = Vector3.zero;
                introView.transform.localScale = Vector3.one;

                RectTransform rt = introView.GetComponent<RectTransform>();
                rt.anchoredPosition3D = Vector3.zero;
                rt.sizeDelta = Vector2.zero;

                m_SystemIntro = introView.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }

    private int m_CurChestId;
    /// <summary>
    /// Set only by FreshTarget after it builds the target rows. FreshChest reads it too, so both
    /// methods build on the first notification and only refresh afterwards.
    /// </summary>
    private bool m_HasInit = false;
    /// <summary>
    /// The pools keep every reward item ever created, with normal and VIP rewards kept apart. The
    /// show lists hold the items handed to the current preview until CollectionRewardItem empties
    /// them.
    /// </summary>
    private List<DailyActivityRewardItem> m_ItemPool = new List<DailyActivityRewardItem>();
    private List<DailyActivityRewardItem> m_VipItemPool = new List<DailyActivityRewardItem>();
    private List<DailyActivityRewardItem> m_ShowItemList = new List<DailyActivityRewardItem>();
    private List<DailyActivityRewardItem> m_ShowVipItemList = new List<DailyActivityRewardItem>();

    // 宝箱池
    private List<DailyActivityChestItem> m_ChestItemPool = new List<DailyActivityChestItem>();

    // 活动对象池
    private List<DailyActivityElem> m_DailyActivityElemPool = new List<DailyActivityElem>();
    /// <summary>
    /// Refilled on each FreshTarget call with the rows that are fully done, so those rows can be
    /// moved to the end of the list.
    /// </summary>
    private List<DailyActivityElem> m_CompleteElemPool = new List<DailyActivityElem>();

    protected override void PrepareToShow(object uiData)
    {
        base.PrepareToShow(uiData);

        // Shared common views are attached here and freed in AlreadyHide, so each showing of the
        // window attaches and frees them once.
        CommonUI.Instance.ItemDetailView.AttachTo(this.transform, false);
        CommonUI.Instance.VipControl.AttachTo(this.transform, false);
    }

    protected override void ReadyToShow(object uiData)
    {
        // Scrolls to the top and closes the intro before repopulating from current data, and only
        // then reports Ready.
        BackToTop();

        SystemIntro.HideView();

        OnHandlePlayerActivityDailyActivityStateNtf();

        ChangeUIState(EUIState.Ready);
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.VipControl.Free();
    }

    protected override void OnDoEnable()
    {
        // Listens only while enabled, and OnDoDisable removes the same handler. Updates missed
        // while hidden are covered by the direct call in ReadyToShow.
        EventManager.AddL2UEventListener("L2U_PlayerActivityDailyActivityStateNtf", OnHandlePlayerActivityDailyActivityStateNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityDailyActivityStateNtf", OnHandlePlayerActivityDailyActivityStateNtf);
    }

    public void OnCloseBtnClick()
    {
        // Returns to the current scene's main window in place of this one.
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_DailyActivity);
    }

     void OnHandlePlayerActivityDailyActivityStateNtf()
    {
        DailyActivityData dailyActivityData = ActivityLogic.Instance.GetActivityData().DailyActivityData;

        m_ResetTime.text = dailyActivityData.ResetTimeHour + ":00";
        m_CurActivity.text = dailyActivityData.CurActivityPoints.ToString();

        List<DailyActivityChest> chestList = dailyActivityData.Chests;
        // The last chest's threshold is treated as a full bar, so the chest list is expected to be
        // ordered by points and non-empty.
        int totalPoints = chestList[chestList.Count - 1].activityPoints;
        int curPoints = dailyActivityData.CurActivityPoints;
        float percent = (float)curPoints / (float)totalPoints;

        // For example, with a final threshold of 100, 40 points fill 0.4 of the bar and 120 points
        // are capped at 1.
        if (dailyActivityData.CurActivityPoints >= totalPoints)
        {
            m_Progressbar.fillAmount = 1;
        }
        else
        {
            m_Progressbar.fillAmount = percent;
        }

        // FreshChest must run first because FreshTarget sets m_HasInit. If FreshTarget ran first,
        // FreshChest would take its refresh branch with an empty pool and no chests would ever be
        // created.
        FreshChest(dailyActivityData);

        FreshTarget(dailyActivityData);
    }

    public void OnClickTipButton()
    {
        SystemIntro.ShowView(SystemTips.GetIntroContent("Activity_DailyActivity"));
    }

    /// <summary>
    /// id is the chest's index in Chests, which FreshChest passed as the target id to each chest
    /// item.
    /// </summary>
    public void OnClickChest(int id)
    {
        DailyActivityData dailyActivityData = ActivityLogic.Instance.GetActivityData().DailyActivityData;
        DailyActivityChest activityChest = dailyActivityData.Chests[id];

        List<ItemAddInfo> itemList = activityChest.rewards;
        List<ItemAddInfo> vipItemList = activityChest.vipRewards;

        // Reuses the i-th pooled item or instantiates a new one under the temporary parent. Items
        // stay inactive here and are appended to the show list that is passed to the tip box.
        for (int i = 0; i < itemList.Count; i++)
        {
            DailyActivityRewardItem rewardItem;
            if(i < m_ItemPool.Count)
            {
                rewardItem = m_ItemPool[i];
            }
            else
            {
                GameObject gObj = Instantiate(m_RewardItemPrefab) as GameObject;
                gObj.transform.SetParent(m_TemporaryParent);
                gObj.transform.localScale = Vector3.one;
                gObj.transform.localPosition = Vector3.zero;

                DailyActivityRewardItem item = gObj.GetComponent<DailyActivityRewardItem>();
                m_ItemPool.Add(item);
                rewardItem = item;
            }

            rewardItem.InitItem(itemList[i], false);
            rewardItem.gameObject.SetActive(false);
            m_ShowItemList.Add(rewardItem);
        }

        // VIP rewards use the same pooling but have their own pool, so normal and VIP items never
        // share an instance.
        for (int i = 0; i < vipItemList.Count; i++)
        {
            DailyActivityRewardItem rewardVipItem;
            if (i < m_VipItemPool.Count)
            {
                rewardVipItem = m_VipItemPool[i];
            }
            else
            {
                GameObject gObj = Instantiate(m_RewardItemPrefab) as GameObject;
                gObj.transform.SetParent(m_TemporaryParent);
                gObj.transform.localScale = Vector3.one;
                gObj.transform.localPosition = Vector3.zero;

                DailyActivityRewardItem item = gObj.GetComponent<DailyActivityRewardItem>();
                m_VipItemPool.Add(item);
                rewardVipItem = item;
            }

            rewardVipItem.InitItem(vipItemList[i], true);
            rewardVipItem.gameObject.SetActive(false);
            m_ShowVipItemList.Add(rewardVipItem);
        }

        // tipEnable is true only for status 1, the claimable state.
        bool tipEnable = activityChest.status == 1;
        m_DailyRewardTipBox.ShowView(m_ShowItemList, m_ShowVipItemList, activityChest.activityPoints, id, tipEnable);
    }

    public void GetReward(int chestId)
    {
        // 发送领取奖励协议
        PlayerActivityClaimRewardReq msg = new PlayerActivityClaimRewardReq();
        // targetId carries the chest index, which matches the id given to the chest items.
        msg.targetId = chestId;
        msg.activityId = ActivityLogic.Instance.GetActivityData().DailyActivityData.ActivityId;
        ClientNet.SendMessage(msg);

        // The reward box reuses the show lists filled by OnClickChest, so OnClickChest must have
        // run for this chest first. Non-VIP players get no VIP list.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
            m_DailyRewardBox.ShowView(m_ShowItemList, m_ShowVipItemList, chestId);
        else
            m_DailyRewardBox.ShowView(m_ShowItemList, null, chestId);
    }

    public void CollectionRewardItem()
    {
        // Moves every shown item back to the temporary parent, deactivates it and empties both
        // show lists. The pools still hold the items, so the next OnClickChest reuses them.
        for (int i = 0; i < m_ShowItemList.Count; i++)
        {
            m_ShowItemList[i].transform.SetParent(m_TemporaryParent);
            m_ShowItemList[i].gameObject.SetActive(false);
        }
        m_ShowItemList.Clear();

        for (int i = 0; i < m_ShowVipItemList.Count; i++)
        {
            m_ShowVipItemList[i].transform.SetParent(m_TemporaryParent);
            m_ShowVipItemList[i].gameObject.SetActive(false);
        }
        m_ShowVipItemList.Clear();
    }

    private void FreshChest(DailyActivityData data)
    {
        var chestList = data.Chests;
        if(chestList == null)
        {
            return;
        }

        // 只初始化一次
        int i, j;
        float originSize, curStepSize;
        // The chest row is built once. Later calls only refresh statuses, indexing chestList by
        // pool position, so the chest count must not change after the first build.
        if (!m_HasInit)
        {
            if(chestList != null)
            {
                i = 0;
                j = chestList.Count;
                originSize = m_ChestParent.GetComponent<RectTransform>().sizeDelta.x;
                for (i = 0; i < j; i++)
                {
                    // 初始化宝箱
                    // 1.实例化
                    GameObject gObj = Instantiate(m_ChestPrefab) as GameObject;
                    Transform chestTran = gObj.transform;
                    // 2.层级
                    chestTran.SetParent(m_ChestParent.transform);
                    // 3.尺寸
                    chestTran.localScale = Vector3.one;
                    // 4.位置
                    RectTransform rectTran = gObj.GetComponent<RectTransform>();
                    // Chest i sits at width / count * (i + 1). With a width of 600 and 4 chests
                    // the x positions are 150, 300, 450 and 600, so the last chest lines up with
                    // the right end of the bar.
                    curStepSize = originSize / chestList.Count * (i + 1);
                    rectTran.anchoredPosition3D = new Vector3(curStepSize, 0, 0);

                    DailyActivityChestItem item = gObj.GetComponent<DailyActivityChestItem>();
                    int position;
                    // The first chest uses the left artwork, the last uses the right, and all
                    // others use the middle. With a single chest, i is 0, so it gets the left one.
                    if (i == 0)
                        position = 0;
                    else if (i >= j - 1)
                        position = 2;
                    else
                        position = 1;

                    // The index i doubles as the chest's target id and comes back through
                    // OnClickChest.
                    item.Init(chestList[i].activityPoints, i, position, OnClickChest);
                    item.Refresh(chestList[i].status);
                    m_ChestItemPool.Add(item);
                }
            }
        }
        else
        {
            for (int k = 0; k < m_ChestItemPool.Count; k++)
            {
                m_ChestItemPool[k].Refresh(chestList[k].status);
            }
        }
    }

    private void FreshTarget(DailyActivityData data)
    {
        // Cleared first so that only rows completed under the current data are moved.
        m_CompleteElemPool.Clear();
        
         if (!m_HasInit)
         {
             List<DailyActivityConf> confList = data.TargetConfs; 
             // m_HasInit stays false when TargetConfs is null, so the build branches of both
             // methods run again on the next notification.
             if (confList != null)
             {
                 for (int i = 0; i < confList.Count; i++)
                 {
                     // 初始化活动
                     // 1.实例化
                     GameObject gObj = Instantiate(m_DailyActivityElePrefab) as GameObject;
                     Transform eleTran = gObj.transform;
                     // 2.层级
                     eleTran.SetParent(m_DailyActivityEleParent.transform);
                     // 3.位置
                     eleTran.localPosition = Vector3.zero;
                     // 4.尺寸
                     eleTran.localScale = Vector3.one;
                     // 5.绑定数据
                     DailyActivityElem elem = gObj.GetComponent<DailyActivityElem>();
                     m_DailyActivityElemPool.Add(elem);

                     elem.Init(confList[i], OnClickElementGo);
                     // CompletedTargetTimes and CompletedTargetMaxTimes are indexed in step with
                     // TargetConfs and the row pool.
                     if (data.CompletedTargetTimes[i] >= data.CompletedTargetMaxTimes[i])
                     {
                         elem.transform.SetParent(m_TemporaryParent);
                         m_CompleteElemPool.Add(elem);
                     }
                     elem.ReFreshState(data.CompletedTargetTimes[i], data.CompletedTargetMaxTimes[i]);
                 }
                 m_HasInit = true;
             }
         }
         else
         {
             // The refresh pass applies the same completion test to the existing rows, in pool
             // order.
             for (int i = 0; i < m_DailyActivityElemPool.Count; i++)
             {
                 if (data.CompletedTargetTimes[i] >= data.CompletedTargetMaxTimes[i])
                 {
                     m_DailyActivityElemPool[i].transform.SetParent(m_TemporaryParent);
                     m_CompleteElemPool.Add(m_DailyActivityElemPool[i]);
                 }
                 
                 m_DailyActivityElemPool[i].ReFreshState(data.CompletedTargetTimes[i], data.CompletedTargetMaxTimes[i]);
             }
         }

        // SetParent appends each completed row as the last child. Re-parenting them after the loop
        // therefore moves finished targets to the bottom, while unfinished rows keep their order
        // among themselves.
        for (int i = 0; i < m_CompleteElemPool.Count; i++)
        {
            m_CompleteElemPool[i].transform.SetParent(m_DailyActivityEleParent.transform);
        }
       
    }

    private void OnClickElementGo(int targetId)
    {
        // The row's target id is cast straight to the target enum, and ids with no case here do
        // nothing.
        EDailyActivityTarget type = (EDailyActivityTarget)targetId;
        switch(type)
        {
            case EDailyActivityTarget.DA_Sign:
                UIManager.ShowUISync(EWndID.UI_SignIn, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_DailyTask:
                UIManager.ShowUISync(EWndID.UI_Quest, EQuestFIlterType.Daily, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_CompleteSong:
                // Destroys the main player's UI face camera, asks to join the dance lobby and
                // records the new location before showing the lobby window.
                GamePlayer.MainPlayer.DestroyUIFaceCamera();
                SceneLogic.Instance.JoinLobbyReq(Protocols.ESceneTypeDef.DanceLobby, false);
                GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;
                UIManager.ShowUISync(EWndID.UI_DanceLobby, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_Approval:
                UIManager.ShowUISync(EWndID.UI_Friend, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_Mall:
                UIManager.ShowUISync(EWndID.UI_MomoMall, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_Doodle:
                if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
                {
                    // Only players in a dance group get through. The enter request is sent, the
                    // doodle request waits in OnLoadDoodle, and this window is hidden; other
                    // players see a tip instead.
                    EnterRoleDanceGroupReq enterMsg = new EnterRoleDanceGroupReq();
                    enterMsg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                    ClientNet.SendMessage(enterMsg);

                    // Started on GameMain.maingame instead of this window, so the coroutine does
                    // not depend on this window staying active once it is hidden.
                    GameMain.maingame.StartCoroutine(OnLoadDoodle());
                    UIManager.HideUI(EWndID.UI_DailyActivity);
                }
                else
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_HaventJoin"), string.Empty, null), null, false);
                }
                break;

            case EDailyActivityTarget.DA_DGTask:
                if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
                {
                    UIManager.ShowUISync(EWndID.UI_Quest, EQuestFIlterType.Daily, EWndID.UI_DailyActivity);
                }
                else
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_HaventJoin"), string.Empty, null), null, false);
                }
                break;

            case EDailyActivityTarget.DA_Blessing:
                UIManager.ShowUISync(EWndID.UI_Friend, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_Vip:
                // The VIP panel here, and the shopping street event below, wait in coroutines
                // until the world window shown on the next line reports Ready.
                GameMain.maingame.StartCoroutine(OnLoadVip());

                UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_DailyActivity);
                break;

            case EDailyActivityTarget.DA_ShoppingStreet:
                GameMain.maingame.StartCoroutine(OnLoadShoppingStreet());

                UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_DailyActivity);
                break;
        }
    }

    private System.Collections.IEnumerator OnLoadVip()
    {
        while (UIManager.uimanager.GetUIWnd(EWndID.UI_World).UIState != UIWindow.EUIState.Ready)
            yield return null;
        CommonUI.Instance.VipControl.ShowUI(null, null, false);
    }

    private System.Collections.IEnumerator OnLoadShoppingStreet()
    {
        while (UIManager.uimanager.GetUIWnd(EWndID.UI_World).UIState != UIWindow.EUIState.Ready)
            yield return null;
        // Broadcast without requiring a listener, so nothing fails if no one handles it.
        EventManager.BroadcastL2UEvent("U2U_DailyActivity_GoShoppingStreet", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private System.Collections.IEnumerator OnLoadDoodle()
    {
        // Polls each frame until the group data marks the player as in a dance group, then
        // requests the doodle info for that group.
        while (!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
            yield return null;

        GetDGActivityDoodleInfoReq msg = new GetDGActivityDoodleInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);
    }
    
    /// <summary>
    /// 使结束面板中的list移动到顶部
    /// </summary>
    public void BackToTop()
    {
        // Zeroes only the content's y position and keeps x. It also stops the ScrollRect's inertia
        // so the list does not drift away from the top after the reset.
        RectTransform rt = m_DailyActivityEleParent.GetComponent<RectTransform>();
        Vector3 vec = rt.anchoredPosition3D;
        vec.y = 0;
        rt.anchoredPosition3D = vec;

        UnityEngine.UI.ScrollRect rollRect = rt.transform.GetComponentInParent<UnityEngine.UI.ScrollRect>();
        if (rollRect != null)
        {
            rollRect.velocity = Vector2.zero;
        }
    }
}
