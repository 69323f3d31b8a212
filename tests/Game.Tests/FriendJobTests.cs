using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class FriendJobTests
{
    /// <summary>
    /// Opens the friend window from the menu bar, then its add-friend panel, and clicks the toggle
    /// at index tab; the tests pass 0 for the recommend list and 1 for search.
    /// </summary>
    private static AddFriendPanel OpenAddFriend(int tab)
    {
        CommonUI.Instance.MenuBar.OnFriendBtnClick();
        // OnClickAddFriend needs an active FriendControl, so frames run until one is there.
        Assert.True(RunUntil(() => Window<FriendControl>() != null));
        Window<FriendControl>().OnClickAddFriend();
        AddFriendPanel panel = Window<AddFriendPanel>();
        // m_Toggles is private, so Field reads it by reflection; clicking the toggle's game object
        // switches the tab as a player's click does.
        UnityHost.Click(Field<List<Toggle>>(panel, "m_Toggles")[tab].gameObject);
        return panel;
    }

    /// <summary>
    /// Makes the main player and other friends by protocol alone. The client applies with call 1,
    /// and the other player agrees using the applicant id taken from the notice. The client's
    /// FriendLogic must then list other as a Friend.
    /// </summary>
    private static void MakeFriends(OtherPlayer other)
    {
        ClientNet.SendMessage(new ApplyAddFriendReq { targetPlayerId = other.Role.RoleId, call = 1 });
        BeApplyAddFriendNtf ntf = other.WaitFor<BeApplyAddFriendNtf>();
        other.Send(new AnswerApplyFriendReq { applyPlayerId = ntf.applyInfo.id, agree = true });
        Assert.True(RunUntil(() => FriendLogic.Instance.GetRelationById(other.Role.RoleId) == ERelationType.Friend));
    }

    [Fact]
    public void SearchThenApplyThroughTheOperatePanelAndTheOtherAgrees()
    {
        EnterWorld();
        // Kept to compare with the applicant id that the other player receives.
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        using (OtherPlayer other = new OtherPlayer())
        {
            // The charter lets the other's group create succeed. The group and the dance scene
            // give the operate panel a group name to show and the private chat a room location.
            DanceGroupTests.GiveCharter(other.Role.RoleId);
            string groupName = DanceGroupTests.UniqueName("Pals");
            other.Send(new PlayerCreateDanceGroupReq { name = groupName, badge = 2 });
            Assert.Equal(ErrorID.Success, other.WaitFor<PlayerCreateDanceGroupRsp>().Error);
            // The room the other player joins here is the one whose index the location tip at the
            // end must show.
            other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Ours" });
            other.WaitFor<PlayerJoinSceneRsp>();
            // Tab 1 is the search tab.
            AddFriendPanel panel = OpenAddFriend(1);
            UnityHost.SetInputText(Field<InputField>(panel, "m_SearchInputField"), other.Role.Name);
            panel.OnClickSearch();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<AddFriendItem>().Exists(i => i.FriendInfo.id == other.Role.RoleId)));
            Assert.True(Shows(other.Role.Name));
            // a name no one has lists no one: the earlier rows are parked out of sight
            UnityHost.SetInputText(Field<InputField>(panel, "m_SearchInputField"), "Nobody" + other.Role.Name);
            panel.OnClickSearch();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<AddFriendItem>().Count == 0));
            // Searching the real name again must bring the row back, so a parked row can be shown
            // anew.
            UnityHost.SetInputText(Field<InputField>(panel, "m_SearchInputField"), other.Role.Name);
            panel.OnClickSearch();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<AddFriendItem>().Exists(i => i.FriendInfo.id == other.Role.RoleId)));
            // Expanding the other's row opens the operate panel for that player.
            UnityHost.ActiveComponents<AddFriendItem>().Find(i => i.FriendInfo.id == other.Role.RoleId).OnClickExpend();
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            // The other role is new, so it shows level 1.
            Assert.True(Shows("Lv.1"));
            // The group name can come later than the panel itself, so frames run until it shows.
            Assert.True(RunUntil(() => Shows(groupName)));
            Window<OperatePanel>().OnClickAddFriend();
            ApplyFriendTipsBox apply = Window<ApplyFriendTipsBox>();
            Assert.NotNull(apply);
            // Picks the combo box's second call option (index 1); Click's result is asserted, so a
            // click that does not land fails here.
            Assert.True(UnityHost.Click(Field<CustomComboBox>(apply, "m_ComboBox").m_SelectBtns[1].gameObject));
            apply.OnClickOk();
            BeApplyAddFriendNtf ntf = other.WaitFor<BeApplyAddFriendNtf>();
            Assert.Equal(myId, ntf.applyInfo.id);
            other.Send(new AnswerApplyFriendReq { applyPlayerId = myId, agree = true });
            Assert.True(RunUntil(() => FriendLogic.Instance.GetRelationById(other.Role.RoleId) == ERelationType.Friend));
            // On the server side, the other's role must now list the main player as a friend.
            Assert.Contains(myId, other.Role.Friends);
            other.WaitFor<AddFriendNtf>();
            // row is set inside the RunUntil lambda, so the element that was found is kept for the
            // click after it.
            FriendElem row = null;
            CommonUI.Instance.MenuBar.OnFriendBtnClick();
            Assert.True(RunUntil(() => (row = UnityHost.ActiveComponents<FriendElem>().Find(e => e.Id == other.Role.RoleId)) != null));
            row.OnShowOperateBoard();
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            Window<OperatePanel>().OnClickPrivateChat();
            Assert.True(RunUntil(() => Window<PrivateChatControl>() != null));
            // The server room that holds the other player supplies the index that the location tip
            // shows.
            int room = GameServer.RoomModule.Of(Server).Rooms.Find(r => r.Find(other.Role.RoleId) != null).Index;
            // The expected text is filled from the tips table with the room index and the
            // waiting-state tip, so it follows the table's wording.
            Assert.True(Shows(Tip("Friend_LocationMessage", room.ToString(), SystemTips.GetTipsContent("DanceSceneState_Waiting"))));
            // The private chat header shows the name of social call row 3 from the static data.
            Assert.Equal(StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.SocialCallStaticData>(3).Name, Field<Text>(Window<PrivateChatControl>(), "m_CallName").text);
        }
    }

    [Fact]
    public void RecommendListsOnlineStrangers()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // Tab 0 is the recommend list.
            OpenAddFriend(0);
            // The other player is online and not yet related, so the recommend list must include
            // them.
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<AddFriendItem>().Exists(i => i.FriendInfo.id == other.Role.RoleId)));
            // The main player is never recommended to themselves.
            Assert.DoesNotContain(FriendLogic.Instance.RecommendFriends, f => f.id == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        }
    }

    [Fact]
    public void AnApplicationIsRefusedThenAgreedInTheBox()
    {
        EnterWorld();
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        using (OtherPlayer other = new OtherPlayer())
        {
            // The other applies with call 3; the client must pop up the be-applied box.
            other.Send(new ApplyAddFriendReq { targetPlayerId = myId, call = 3 });
            Assert.True(RunUntil(() => Window<BeApplyFriendTipsBox>() != null));
            // Closing the personal board first means any PersonalInfoView checked next was opened
            // by the click on the applicant.
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
            Window<BeApplyFriendTipsBox>().OnClickFriendItem();
            // The view is open only once its AttrData belongs to the applicant.
            Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && Window<PersonalInfoView>().AttrData != null && Window<PersonalInfoView>().AttrData.RoleId == other.Role.RoleId));
            // Cancel refuses, and the refusal notice carries the refuser's name, which is the main
            // player's.
            Window<BeApplyFriendTipsBox>().OnClickCancel();
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.Name, other.WaitFor<RefuseApplyFriendNtf>().targetName);
            // After a refusal the same player can apply again, and the box comes back.
            other.Send(new ApplyAddFriendReq { targetPlayerId = myId, call = 3 });
            Assert.True(RunUntil(() => Window<BeApplyFriendTipsBox>() != null));
            // OK agrees: the other gets AddFriendNtf with the main player's id, and the client's
            // relation turns to Friend.
            Window<BeApplyFriendTipsBox>().OnClickOk();
            Assert.Equal(myId, other.WaitFor<AddFriendNtf>().info.id);
            Assert.True(RunUntil(() => FriendLogic.Instance.GetRelationById(other.Role.RoleId) == ERelationType.Friend));
        }
    }

    [Fact]
    public void RefusalShowsItsBubble()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            ClientNet.SendMessage(new ApplyAddFriendReq { targetPlayerId = other.Role.RoleId, call = 1 });
            other.WaitFor<BeApplyAddFriendNtf>();
            // The other player refuses the main player's application.
            other.Send(new AnswerApplyFriendReq { applyPlayerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, agree = false });
            // The refusal bubble is the tips text filled with the refuser's name.
            Assert.True(RunUntil(() => Shows(Tip("Friend_RefuseApplyFriend", other.Role.Name))));
            // A refusal leaves the relation at Stranger.
            Assert.Equal(ERelationType.Stranger, FriendLogic.Instance.GetRelationById(other.Role.RoleId));
        }
    }

    [Fact]
    public void RemarkNameThroughTheOperatePanelShowsInTheList()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            MakeFriends(other);
            CommonUI.Instance.MenuBar.OnFriendBtnClick();
            Assert.True(RunUntil(() => Window<FriendControl>() != null));
            FriendElem row = null;
            Assert.True(RunUntil(() => (row = UnityHost.ActiveComponents<FriendElem>().Find(e => e.Id == other.Role.RoleId)) != null));
            row.OnShowOperateBoard();
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            Window<OperatePanel>().OnClickChangeRemarkName();
            ChangeRemarkName remark = Window<ChangeRemarkName>();
            Assert.NotNull(remark);
            // OK with nothing typed fails with the empty-remark tip.
            remark.OnOk();
            Assert.True(RunUntil(() => Shows(Tip("Friend_RemarkNameNull"))));
            // The remark window is shown again before each new try.
            remark.ShowUI(null, null, true);
            // Thirteen characters already trips the too-long tip, so the limit is under 13.
            UnityHost.SetInputText(Field<InputField>(remark, "m_Text"), new string('r', 13));
            remark.OnOk();
            Assert.True(RunUntil(() => Shows(Tip("Social_RemarkTooLong"))));
            remark.ShowUI(null, null, true);
            UnityHost.SetInputText(Field<InputField>(remark, "m_Text"), "Bestie");
            remark.OnOk();
            // The accepted remark is stored on the friend's entry in FriendLogic.WrapFriends, and
            // the list then shows it.
            Assert.True(RunUntil(() => FriendLogic.Instance.WrapFriends[other.Role.RoleId].friendInfo.remarksName == "Bestie"));
            Assert.True(RunUntil(() => Shows("Bestie")));
            Window<FriendControl>().OnClickClose();
            // Closing the friend window returns to the world window.
            Assert.True(RunUntil(() => Window<FriendControl>() == null && Window<WorldUIControl>() != null));
        }
    }

    [Fact]
    public void UnreadCountsFollowPrivateMessagesAndBlackListBlocksApplications()
    {
        EnterWorld();
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        using (OtherPlayer other = new OtherPlayer())
        {
            MakeFriends(other);
            // A private message from a friend raises the friend unread count to 1.
            other.Send(new PlayerChatReq { channel = EChatChannel.Private, targetID = myId, message = "hey" });
            Assert.True(RunUntil(() => FriendLogic.Instance.GetUnReadNum(ERelationType.Friend) == 1));
            // InitView opens the operate panel for the other player straight away, without
            // clicking a list row.
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend, null, other.Role.RoleId);
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            // Blacklisting turns the relation to Black and also drops the main player from the
            // other's server-side friend list.
            Window<OperatePanel>().OnClickAddBlack();
            Assert.True(RunUntil(() => FriendLogic.Instance.GetRelationById(other.Role.RoleId) == ERelationType.Black));
            Assert.DoesNotContain(myId, other.Role.Friends);
            other.Send(new ApplyAddFriendReq { targetPlayerId = myId, call = 1 });
            // An application from a blacklisted player fails with Social_IsBlack.
            Assert.Equal(ErrorID.Social_IsBlack, other.WaitFor<ApplyAddFriendFailRsp>().error);
            // The stored chat count on the blacklist entry, taken before the next message.
            int chats = FriendLogic.Instance.WrapBlacks[other.Role.RoleId].privateChats.Count;
            other.Send(new PlayerChatReq { channel = EChatChannel.Private, targetID = myId, message = "hello?" });
            // The expected outcome is that nothing changes, so a fixed 20 frames run instead of
            // waiting on a condition.
            RunFrames(20);
            Assert.Equal(chats, FriendLogic.Instance.WrapBlacks[other.Role.RoleId].privateChats.Count);
            CommonUI.Instance.MenuBar.OnFriendBtnClick();
            Assert.True(RunUntil(() => Window<FriendControl>() != null));
            // The blacklisted player has left the friend tab.
            Assert.DoesNotContain(UnityHost.ActiveComponents<FriendElem>(), e => e.Id == other.Role.RoleId);
            // The blacklisted player is listed under the tab at index 1.
            UnityHost.Click(Field<List<Toggle>>(Window<FriendControl>(), "m_Tabs")[1].gameObject);
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<FriendElem>().Exists(e => e.Id == other.Role.RoleId)));
        }
    }

    [Fact]
    public void NearbyPlayersFromThePlatformAreNamedByTheServer()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            CommonUI.Instance.MenuBar.OnFriendBtnClick();
            Assert.True(RunUntil(() => Window<FriendControl>() != null));
            Window<FriendControl>().OnClickNearPlayer();
            Assert.NotNull(Window<NearPlayerPanel>());
            // The platform's callbacks land on this component.
            ThirdCallBackManager platform = UnityHost.ActiveComponents<ThirdCallBackManager>()[0];
            // A reply in the shape the platform sends: two users, one the other's account and one
            // with no role on the server.
            string json = "{\"result\":\"0\",\"data\":[{\"userId\":\"" + other.Role.Account + "\",\"distance\":\"12.5\"},{\"userId\":\"nobody\",\"distance\":\"3\"}]}";
            // The private callback is invoked by reflection, as the platform would call it.
            platform.GetType().GetMethod("OnGetNearByPlayers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(platform, new object[] { json });
            Assert.True(RunUntil(() => FriendLogic.Instance.GetNearPlyers(ENearPlayerType.All).Exists(p => p.userInfo.roleid == other.Role.RoleId)));
            // Single shows that the unknown account was dropped, so only the other player is left
            // as near.
            Assert.Single(FriendLogic.Instance.GetNearPlyers(ENearPlayerType.All));
            // The shown name is the role name that the server supplied for the account.
            Assert.True(RunUntil(() => Shows(other.Role.Name)));
        }
    }

    [Fact]
    public void OperatePanelOpensTheBoardAndThePrivateChat()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // Closing the board first means the PersonalInfoView checked later comes from the
            // operate panel.
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
            other.Send(new PlayerChatReq { channel = EChatChannel.Private, targetID = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, message = "hi stranger" });
            // A message from a non-friend counts as a stranger's unread message.
            Assert.True(RunUntil(() => FriendLogic.Instance.GetUnReadNum(ERelationType.Stranger) == 1));
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, null, other.Role.RoleId);
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            // Player info opens the other's PersonalInfoView.
            Window<OperatePanel>().OnClickPlayerInfo();
            Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && Window<PersonalInfoView>().AttrData != null && Window<PersonalInfoView>().AttrData.RoleId == other.Role.RoleId));
            // The board is closed and the operate panel reopened, so the private chat is tried
            // from a fresh panel.
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, null, other.Role.RoleId);
            Assert.True(RunUntil(() => Window<OperatePanel>() != null));
            Window<OperatePanel>().OnClickPrivateChat();
            // Private chat opens the friend window with the other player as the current
            // conversation, and it shows their message.
            Assert.True(RunUntil(() => Window<FriendControl>() != null && Window<FriendControl>().CurId == other.Role.RoleId));
            Assert.NotNull(Window<PrivateChatControl>());
            Assert.True(RunUntil(() => Shows("hi stranger")));
        }
    }
}
