/*
 * Drives the guild lobby panel. It requests paged guild lists from the server, fills a fixed set
 * of list items from each paged response, and shows the selected guild's details in a side panel.
 * The paging, search and applied-list buttons only send requests, and the data comes back later
 * through RefreshView and the L2U event handlers registered in OnEnable. The page state and
 * applied counters are shared between those response paths and the local handlers, and each paged
 * response overwrites them. The create and my-guild buttons follow the HasGuild flag, which is
 * re-read from the player's attributes on init and on group notifications.
 */
using Protocols;
using Error = Protocols.Error;
using StaticData;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuildLobbyView : MonoBehaviour
{
    [SerializeField]
    private Text m_AppliedCountTxt;
    [SerializeField]
    private Text m_PageTxt;
    [SerializeField]
    private InputField m_SearchInput;

    [SerializeField]
    private GameObject m_GuildInfo;
    [SerializeField]
    private Image m_GuildAvatar;
    [SerializeField]
    private Text m_GuildNameTxt;
    [SerializeField]
    private Text m_GuildIdTxt;
    [SerializeField]
    private Text m_LeaderTxt;
    [SerializeField]
    private Text m_CreateTimeTxt;
    [SerializeField]
    private Text m_MembersTxt;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private Text m_ResTxt;
    [SerializeField]
    private Text m_RankTxt;
    [SerializeField]
    private Text m_ActiveTxt;
    [SerializeField]
    private Text m_IntroTxt;
    [SerializeField]
    private Sprite[] m_GuildAvatarArr;

    [SerializeField]
    private GameObject m_PageObj;
    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    [SerializeField]
    private GuildListItem[] m_ItemList;

    [SerializeField]
    private GameObject m_CreateGuildViewPreb;

    [SerializeField]
    private GameObject m_CreateGuildBtn;//创建帮会按钮
    [SerializeField]
    private GameObject m_MyGuildBtn;//我的帮会按钮
    [SerializeField]
    private GameObject m_AppliedListBtn;

    [SerializeField]
    private Image m_VipIcon;

    /// <summary>
    /// Page counters come from the server response. The scroll callbacks step m_CurrentPage before
    /// sending the request, and RefreshView then replaces it with the page the server reports.
    /// </summary>
    private Int16 m_CurrentPage;

    private Int16 m_TotalePage;

    /// <summary>
    /// Applied count and its cap, shown as "applied/cap". The event handlers adjust the count
    /// locally between full refreshes.
    /// </summary>
    private int m_AppliedCount;
    private int m_MaxApplyCount;

    private bool m_HasGuild;

    /// <summary>
    /// Setting this swaps the buttons: with a guild only the my-guild button shows, and without one
    /// the create and applied-list buttons show instead.
    /// </summary>
    private bool HasGuild
    {
        get
        {
            return m_HasGuild;
        }
        set
        {
            //角色有帮会或创建申请成功时，显示”我的帮会“
            m_CreateGuildBtn.SetActive(!value);
            m_AppliedListBtn.SetActive(!value);
            m_MyGuildBtn.SetActive(value);
            m_HasGuild = value;
        }
    }

    private CreateGuildView m_CreateGuildView;
    /// <summary>
    /// Instantiated on first access only and then cached. It is placed as a sibling under this
    /// view's parent, with zero anchored position and zero sizeDelta so its rect matches its
    /// anchors.
    /// </summary>
    private CreateGuildView CreateGuildView
    {
        get
        {
            if(m_CreateGuildView == null)
            {
                GameObject tempObj = (GameObject)Instantiate(m_CreateGuildViewPreb);
                tempObj.name = "CreateGuildView";
                tempObj.transform.SetParent(transform.parent);
                tempObj.transform.localScale = Vector3.one;
                tempObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                tempObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                m_CreateGuildView = tempObj.GetComponent<CreateGuildView>();
            }

            return m_CreateGuildView;
        }
    }

    //UI的初始化
    public void InitView()
    {
        m_PageScrollRect.ShowScrollBar = false;
        // Previous and next only request a page inside 1..m_TotalePage, so at either end the
        // gesture does nothing. With m_TotalePage at 0, next never fires.
        m_PageScrollRect.OnGoPrePageAction = () =>
        {
            if(m_CurrentPage > 1)
            {
                m_CurrentPage--;
                RequestGuildList(m_CurrentPage);
            }
        };

        m_PageScrollRect.OnGoNextPageAction = () =>
        {
            if(m_CurrentPage < m_TotalePage)
            {
                m_CurrentPage++;
                RequestGuildList(m_CurrentPage);
            }
        };
        // Page 1 is requested first, and the placeholder texts below show until RefreshView fills
        // them from the response.
        RequestGuildList(1);

        m_GuildInfo.SetActive(false);
        m_PageTxt.text = "0/0";
        m_AppliedCountTxt.text = "0/0";
        m_SearchInput.text = string.Empty;

        HasGuild = GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup();
    }

    public void RefreshView(GetDanceGroupListPagingInfoRsp rsp)//根据协议的信息刷新数据
    {
        Debug.LogError("GuildLobbyView : " + (rsp.DanceGroupSet != null ? rsp.DanceGroupSet.Count.ToString() : " null "));
        // The server's page index and count replace the local ones, which corrects any step the
        // scroll callbacks already made.
        m_CurrentPage = rsp.CurPageIndex;
        m_TotalePage = rsp.PageIndexCount;
        m_PageTxt.text = rsp.CurPageIndex + "/" + rsp.PageIndexCount;
        m_AppliedCountTxt.text = rsp.AppliedGroupCount + "/" + rsp.ApplyingGroupAvailableCount;
        m_AppliedCount = rsp.AppliedGroupCount;
        m_MaxApplyCount = rsp.ApplyingGroupAvailableCount;

        // A null DanceGroupSet is treated as an empty page.
        int itemCount = rsp.DanceGroupSet != null ? rsp.DanceGroupSet.Count : 0;

        // Stays 0 when no listed guild matches HighlightGroupId, so the first item is selected in
        // that case.
        int highlightIndex = 0;
        if (rsp.DanceGroupSet != null)
        {
            for (int i = 0; i < itemCount; i++)
            {
                // Only as many guilds as there are item slots get filled. For example, 12 guilds
                // into 10 slots leaves the last 2 unshown, though the highlight search below still
                // covers all 12.
                if (i < m_ItemList.Length)
                    m_ItemList[i].InitItem(rsp.DanceGroupSet[i],
                         OnGuildListItemClick,
                         i,
                         OnGuildListItemSelectedAction,
                         rsp.HighlightGroupId == rsp.DanceGroupSet[i].GroupBaseInfo.id);

                if (rsp.HighlightGroupId == rsp.DanceGroupSet[i].GroupBaseInfo.id)
                    highlightIndex = i;
            }
        }
        // Unused slots are hidden so items from a previous page do not linger.
        if (itemCount < m_ItemList.Length)
        {
            for (int i = itemCount; i < m_ItemList.Length; i++)
            {
                m_ItemList[i].SetViewVisible(false);
            }
        }

        if (itemCount > 0)
        {
            // A HighlightGroupId of 0 means no highlight was asked for, so the first guild is
            // selected and shown.
            if (rsp.HighlightGroupId == 0)
            {
                m_ItemList[0].IsSelected = true;
                RefreshGuildInfo(rsp.DanceGroupSet[0].GroupBaseInfo);
            }
            else
            {
                m_ItemList[highlightIndex].IsSelected = true;
                RefreshGuildInfo(rsp.DanceGroupSet[highlightIndex].GroupBaseInfo);
            }
        }
        m_SearchInput.text = string.Empty;

        // The detail panel and pager are hidden on an empty page.
        m_GuildInfo.SetActive((itemCount > 0));
        m_PageObj.SetActive((itemCount > 0));
    }

    public void OnCreateBtnClick()//创建按钮点击。跳转到创建帮会页面
    {
        CreateGuildView.ShowView();
    }

    public void OnMyGuildBtnClick()//我的帮会按钮点击。跳转到我的帮会页面
    {
        WorldScene world = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if(world != null)
        {
            world.ResetCamera(EWndID.UI_World, false);
        }
        UIManager.HideUI(EWndID.UI_GuildLobby);
        CommonUI.Instance.MenuBar.OnDanceGroupBtnClick();
    }

    public void OnCloseBtnClick()//关闭按钮点击。回到世界
    {
        WorldScene world = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (world != null)
        {
            world.ResetCamera(EWndID.UI_World, true);
        }
        UIManager.HideUI(EWndID.UI_GuildLobby);
    }

    public void OnAppliedListBtnClick()
    {
        // Only sends the request; no result is handled in this class.
        PlayerGetDanceGroupInfoAppliedListReq req = new PlayerGetDanceGroupInfoAppliedListReq();
        ClientNet.SendMessage(req);
    }

    public void OnSearchBtnClick()//搜索按钮
    {
        // An empty field shows a bubble tip. A non-empty one must be digits only before a find
        // request is sent.
        if (m_SearchInput.text.Length > 0)
        {
            //搜索协议
            UInt32 id = 0;
            // TryParse leaves id at 0 if parsing fails. The digit loop below is what decides
            // whether the request goes out.
            UInt32.TryParse(m_SearchInput.text, out id);
            bool rightFlag = true;
            // Any character outside '0'..'9', including signs or spaces, rejects the input; for
            // example "12a" shows the numbers-only tip.
            foreach (char temp in m_SearchInput.text)
            {
                int num = temp;
                if (num < '0' || num > '9')
                {
                    rightFlag = false;
                    break;
                }
            }
            if(!rightFlag)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_OnlyNumberId"), string.Empty), null);
                return;
            }
            FindDanceGroupReq msg = new FindDanceGroupReq();
            msg.GroupId = id;
            ClientNet.SendMessage(msg);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("DG_IdIsEmpty"));
        }
    }

    public void OnGuildListItemClick(DanceGroupBaseInfo guildInfo, int index)
    {

        // Selection is exclusive: only the clicked index is marked and every other slot is
        // cleared. The details panel is not refreshed here; it changes through
        // OnGuildListItemSelectedAction, which the items receive in InitItem.
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            GuildListItem item = m_ItemList[i];
            item.IsSelected = i == index;
        }
    }

    public void OnGuildListItemSelectedAction(DanceGroupBaseInfo guildInfo)
    {
        RefreshGuildInfo(guildInfo);
    }

    private void RequestGuildList(Int16 page)
    {
        GetDanceGroupListPagingInfoReq req = new GetDanceGroupListPagingInfoReq();
        req.CurPageIndex = page;
        ClientNet.SendMessage(req);
    }

    private void RefreshGuildInfo(DanceGroupBaseInfo guildInfo)
    {
        // badgeIndex is taken as 1-based, so badge 1 uses the first sprite in m_GuildAvatarArr.
        m_GuildAvatar.sprite = m_GuildAvatarArr[guildInfo.badgeIndex - 1];

        m_GuildNameTxt.text = guildInfo.name;
        m_GuildIdTxt.text = "ID." + guildInfo.id;
        m_LeaderTxt.text = guildInfo.leaderName;
        m_CreateTimeTxt.text = guildInfo.createTime.ToShortDateString();
        m_MembersTxt.text = guildInfo.memberCount + "/" + guildInfo.MaxMemberCount;
        m_LevelTxt.text = guildInfo.level.ToString();
        m_ResTxt.text = guildInfo.resource.ToString();
        m_RankTxt.text = guildInfo.rank.ToString();
        m_ActiveTxt.text = guildInfo.lastWeekBoom.ToString();
        m_IntroTxt.text = guildInfo.summary;

        // The VIP icon is shown only for a VIP leader and hidden otherwise, so a previous guild's
        // icon does not carry over.
        if(guildInfo.leaderIsVip)
        {
            m_VipIcon.sprite = CommonUI.Instance.GetVipBigSprite(guildInfo.leaderIsVip, guildInfo.leaderVipLevel);
            m_VipIcon.gameObject.SetActive(true);
        }
        else
        {
            m_VipIcon.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // InitView is scheduled through Invoke with zero delay rather than being called directly
        // here.
        Invoke("InitView", 0f);
	    // Every listener added here is removed with the same handler in OnDisable, so the two
	    // lists must stay in step.
	    EventManager.AddL2UEventListener("L2U_DanceGroup_HasGroupNtf", OnHandleHasGroupNtf);
	    EventManager.AddL2UEventListener<UInt32>("L2U_DanceGroup_ApplyJoinRsp", OnHandleApplyJoinRsp);
        EventManager.AddL2UEventListener<UInt32>("L2U_DanceGroup_CancelApplyJoinRsp", OnHandleCancelApplyJoinRsp);
	    EventManager.AddL2UEventListener<UInt32>("L2U_DanceGroup_RejectJoinDanceGroupApplyNtf",
                                                 OnHandleRejectApplyJoinGuildNtf);
        EventManager.AddL2UEventListener<Error.ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnPlayerCreateDanceGroupRsp);
    }

    void OnDisable()
    {
	    EventManager.RemoveL2UEventListener("L2U_DanceGroup_HasGroupNtf", OnHandleHasGroupNtf);
	    EventManager.RemoveL2UEventListener<UInt32>("L2U_DanceGroup_ApplyJoinRsp", OnHandleApplyJoinRsp);
        EventManager.RemoveL2UEventListener<UInt32>("L2U_DanceGroup_CancelApplyJoinRsp", OnHandleCancelApplyJoinRsp);
	    EventManager.RemoveL2UEventListener<UInt32>("L2U_DanceGroup_RejectJoinDanceGroupApplyNtf",
                                                    OnHandleRejectApplyJoinGuildNtf);
        EventManager.RemoveL2UEventListener<Error.ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnPlayerCreateDanceGroupRsp);
    }

    private void OnHandleHasGroupNtf()
    {
        HasGuild = GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup();
    }

    private void OnHandleApplyJoinRsp(UInt32 guildId)
    {
        // The count goes up by one but never past the cap; with 3/3 it stays at 3.
        m_AppliedCount = Mathf.Min(++m_AppliedCount, m_MaxApplyCount);
        m_AppliedCountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;
        
        // Only active items with that guild id are marked applied.
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            if(m_ItemList[i].gameObject.activeSelf &&
                m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = true;
            }
        }
    }

    private void OnHandleCancelApplyJoinRsp(UInt32 guildId)
    {

        // The count drops by one but not below zero.
        m_AppliedCount = Mathf.Max(--m_AppliedCount, 0);
        m_AppliedCountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        for (int i = 0; i < m_ItemList.Length; i++)
        {
            if (m_ItemList[i].gameObject.activeSelf &&
                m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = false;
            }
        }
    }

    private void OnHandleRejectApplyJoinGuildNtf(UInt32 guildId)
    {
        m_AppliedCount = Mathf.Max(--m_AppliedCount, 0);
        m_AppliedCountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        for (int i = 0; i < m_ItemList.Length; i++)
        {
            // Unlike the cancel handler, this clears the applied mark on matching items whether or
            // not they are active.
            if (m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = false;
            }
        }
    }

    private void OnPlayerCreateDanceGroupRsp(Error.ErrorID id)
    {
        // On a successful create, the applied count resets to 0 and every item slot, visible or
        // not, is marked applied. Any other error id changes nothing.
        if(id == Error.ErrorID.Success)
        {
            m_AppliedCount = 0;
            m_AppliedCountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

            for (int i = 0; i < m_ItemList.Length; i++)
            {
                m_ItemList[i].HasApplied = true;
            }
        }
    }
}
