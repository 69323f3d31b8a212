/*
 * Exercises dance group donation, the group shop, creation with a charter, missions, doodling and
 * red envelopes. The tests click the client's guild windows and check the server's DanceGroupData
 * and role records, while other members are driven as OtherPlayer sessions. Most tests start from
 * CreateAndOpen and use the MyGuildControl window. They read or set the leader's member record
 * directly, treating it as the local player's. Direct ClientNet requests probe server checks that
 * the UI would not send.
 */
using System.Collections.Generic;
using System.Linq;
using ClientSession = GameServer.ClientSession;
using DanceGroupData = GameServer.DanceGroupData;
using DanceGroupModule = GameServer.DanceGroupModule;
using ItemModule = GameServer.ItemModule;
using RoleData = GameServer.RoleData;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DanceGroupTests;
using static GameHarness;

[Collection("Game")]
public class DanceGroupShopTests : System.IDisposable
{
    /// <summary>
    /// xUnit disposes the test class after each test. That closes every OtherPlayer, including the
    /// members made by Member(group), which the tests never dispose themselves.
    /// </summary>
    public void Dispose()
    {
        OtherPlayer.CloseAll();
    }

    private static bool ShowsTip(ErrorID error)
    {
        // A server error is shown as the tip text keyed by the ErrorID's name.
        return Shows(Tip(error.ToString()));
    }

    private static MyGuildActivityView OpenActivities()
    {
        Window<MyGuildControl>().OnActivityBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildActivityView>() != null));
        return Window<MyGuildActivityView>();
    }

    [Fact]
    public void DonatingCoinsSpendsThemForTheGroupsResourceAndMyContribution()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        DGMemberInfo me = group.Members[group.Info.leaderId];
        // Five of item 5102 are given, and max then confirm donates all of them for 50 resource,
        // or 10 each. The same 50 is also credited to both contribution and merits.
        GiveMe(5102, 5);
        OpenActivities().OnDonateBtnClick();
        PlayerDGDonateResBox box = Window<PlayerDGDonateResBox>();
        box.OnMaxResCount(1);
        Assert.Equal("X50", Field<Text>(box, "m_GetDGResouce").text);
        box.OnAffirmDonateRes();
        Assert.True(RunUntil(() => Shows(Tip("DG_DonateSuccess", new[] { "50", "50" })) && ItemBagLogic.Instance.GetItemCount(5102) == 0));
        Assert.Equal(50, group.Info.resource);
        Assert.True(RunUntil(() => Field<Text>(Field<MyGuildInfoView>(Window<MyGuildControl>(), "m_MyGuildInfoView"), "m_GuildResource").text == "50"));
        Assert.Equal(50, me.contribution);
        Assert.Equal(50, me.merits);
        // Once every unit is spent, the server role no longer holds any record of the item.
        Assert.Null(ItemModule.Find(Server.Data.Roles[me.id], 5102));

        // Confirming again with an empty bag gets ItemNotEnough. A direct donation of another item
        // id gets DG_InvalidDonatedItem, and neither attempt changes the resource.
        box.OnAffirmDonateRes();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.ItemNotEnough)));
        ClientNet.SendMessage(new PlayerDonateDGResourceReq { GroupId = group.Info.id, dictItemCount = { { 5001, 1 } } });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidDonatedItem)));
        Assert.Equal(50, group.Info.resource);
        // The quick donate uses all twenty items at 10 each: 50 + 200 gives 250.
        GiveMe(5102, 20);
        Window<MyGuildControl>().OnDonateClick();
        Assert.True(RunUntil(() => group.Info.resource == 250 && ItemBagLogic.Instance.GetItemCount(5102) == 0));
    }

    [Fact]
    public void TheShopSellsForMeritsAndTheBoughtJacketIsWorn()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        DGMemberInfo me = group.Members[group.Info.leaderId];
        // Sets merits on the server member record directly, so the prices below can be tested
        // against it.
        me.merits = 120;
        Window<MyGuildControl>().OnMallBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildMallView>() != null && UnityHost.ActiveComponents<MyGuildMallItem>().Any(i => i.m_MallItemInfo.m_nId == 5103)));
        MyGuildMallItem jacket = UnityHost.ActiveComponents<MyGuildMallItem>().Single(i => i.m_MallItemInfo.m_nId == 5103);
        // Item 1005 shows its lock mark while 5103 can be bought.
        Assert.True(Field<GameObject>(UnityHost.ActiveComponents<MyGuildMallItem>().Single(i => i.m_MallItemInfo.m_nId == 1005), "m_LockObj").activeSelf);
        Field<Toggle>(jacket, "m_MallItemSelect").isOn = true;
        UnityHost.Click(Field<Button>(jacket, "m_BuyItemBtn").gameObject);
        PayDGMallItemBox pay = Window<PayDGMallItemBox>();
        // The two pay toggles exclude each other. Option 2 shows a price of 250, more than the 120
        // merits held, so paying fails with DG_NotEnoughExploit.
        Assert.True(UnityHost.Click(Field<Toggle>(pay, "m_ItemSelect_2").gameObject));
        Assert.False(Field<Toggle>(pay, "m_ItemSelect_1").isOn);
        Assert.Equal("250", Field<Text>(pay, "m_DiscountPriceText").text);
        pay.OnPayForDGMallItem();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_NotEnoughExploit)));
        // Option 1 succeeds, and merits fall from 120 to 20, so it cost 100.
        Assert.True(UnityHost.Click(Field<Toggle>(pay, "m_ItemSelect_1").gameObject));
        Assert.False(Field<Toggle>(pay, "m_ItemSelect_2").isOn);
        pay.OnPayForDGMallItem();
        RoleData role = Server.Data.Roles[me.id];
        // The bought jacket is equipped on the server, and the client bag gives it 7 * 86400
        // seconds, or seven days, to live. It also becomes the main player's coat attribute.
        Assert.True(RunUntil(() => ItemModule.Find(role, 5103) != null && ItemModule.Find(role, 5103).isEquiped));
        Assert.Equal(20, me.merits);
        Assert.Equal(7 * 86400, ItemBagLogic.Instance.GetItem(5103).m_nLeftLiveTime);
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(StaticData.EItemType.Cloth_Coat.ToString()) == 5103));
        Assert.True(RunUntil(() => Field<Text>(Window<MyGuildMallView>(), "m_Merit").text == "20"));

        // Direct purchase requests test the server's own checks: item 1005 fails on group level,
        // and item 5001 at price 1 fails on store price. Merits stay at 20.
        ClientNet.SendMessage(new SubmitDanceGroupStorePurchaseReq { GroupId = group.Info.id, GameItemTemplateId = 1005, FixedQuantity = 7, FinalTotalPrice = new KeyValuePair<GameResourceTypes, int>(GameResourceTypes.DanceGroupResource, 50) });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidGroupLevel)));
        ClientNet.SendMessage(new SubmitDanceGroupStorePurchaseReq { GroupId = group.Info.id, GameItemTemplateId = 5001, FixedQuantity = 1, FinalTotalPrice = new KeyValuePair<GameResourceTypes, int>(GameResourceTypes.DanceGroupResource, 1) });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidStorePrice)));
        Assert.Equal(20, me.merits);
    }

    [Fact]
    public void CreatingWithoutTheCharterOffersItInTheCart()
    {
        string name = EnterWorld();
        RoleData role = Server.Data.FindRoleByName(name);
        ClaimCompensation();
        // Records the server balance before buying, so the charter purchase can be shown as a
        // drop.
        long m = role.CurrencyM;
        OpenLobby().OnCreateBtnClick();
        CreateGuildView create = Window<CreateGuildView>();
        UnityHost.SetInputText(Field<InputField>(create, "m_GuildNameInput"), UniqueName("Crew"));
        create.OnCreateBtnClick();
        // Creating without the charter offers to buy it. Yes opens the cart and paying raises
        // NotEnoughCoupon; confirming that prompt still completes the purchase, leaves one charter
        // in the bag and lowers CurrencyM.
        Assert.True(RunUntil(() => Shows(Tip("DG_LackOfCertificate"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(DanceGroupModule.CharterItemId) == 1));
        Assert.True(role.CurrencyM < m);
        // The view has one badge button per module badge. Clicking the last, index badges - 1,
        // must store badgeIndex equal to badges; with 6 badges, clicking index 5 stores 6.
        int badges = Field<Button[]>(create, "m_BadgeBtns").Length;
        Assert.Equal(DanceGroupModule.Instance.BadgeCount, badges);
        create.OnBadgeClick(badges - 1);
        create.OnCreateBtnClick();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId != 0));
        // Creating the group uses up the charter on the server.
        Assert.Null(ItemModule.Find(role, DanceGroupModule.CharterItemId));
        Assert.Equal(badges, Groups.Find(role.DanceGroupId).Info.badgeIndex);
        // Logging out must tear down the create view and return the client to server selection.
        GameMain.maingame.LogoutGame();
        Assert.True(RunUntil(() => create == null && Window<SelectServerControl>() != null));
    }

    [Fact]
    public void MissionsRewardMeritsOnceEachWhenCompleted()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        DGMemberInfo me = group.Members[group.Info.leaderId];
        // WeeklyBoom 120 satisfies the first mission, which still shows 100/100, while the second
        // mission stays locked.
        group.WeeklyBoom = 120;
        OpenActivities().OnShowMission();
        Assert.True(RunUntil(() => Window<DanceGroupMissionBox>() != null && Field<List<Button>>(Window<DanceGroupMissionBox>(), "m_Items").Count == 3));
        List<Button> missions = Field<List<Button>>(Window<DanceGroupMissionBox>(), "m_Items");
        Assert.True(missions[0].interactable);
        Assert.False(missions[1].interactable);
        Assert.EndsWith("100/100", missions[0].GetComponentInChildren<Text>().text);
        UnityHost.Click(missions[0].gameObject);
        // Claiming grants MissionReward once and disables the button. Claiming the doodle mission
        // directly fails as not completed, and claiming weekly boom again fails as
        // DG_InvalidReward.
        Assert.True(RunUntil(() => me.merits == Groups.MissionReward && !missions[0].interactable));
        ClientNet.SendMessage(new DrawDGActivityMissionRewardReq { GroupId = group.Info.id, MissionType = DanceGroupMissionTypes.DanceGroupDoodle });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_MissionNotCompleted)));
        ClientNet.SendMessage(new DrawDGActivityMissionRewardReq { GroupId = group.Info.id, MissionType = DanceGroupMissionTypes.DanceGroupWeeklyBoom });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidReward)));
        Assert.Equal(Groups.MissionReward, me.merits);
    }

    [Fact]
    public void MembersDoodleThriceADayAndTheFinishedPictureRewardsEachOnce()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        DGMemberInfo me = group.Members[group.Info.leaderId];
        OtherPlayer member = Member(group);
        OpenActivities().OnShowDoodle();
        Assert.True(RunUntil(() => Window<DanceGroupDoodle>() != null));
        DanceGroupDoodle doodle = Window<DanceGroupDoodle>();
        // Each member gets three strokes, and each stroke adds 20%. Three strokes by the local
        // player reach 60% and leave the count at 0.
        Assert.Equal("3", Field<Text>(doodle, "m_AvailableCountText").text);
        for (int i = 0; i < 3; i++)
        {
            doodle.OnClickBrush((int)EDGActivityDoodleBrushTypes.Purple);
            int percent = 20 * (i + 1);
            Assert.True(RunUntil(() => Field<Text>(doodle, "m_PercentText").text == percent + "%"));
        }
        Assert.Equal("0", Field<Text>(doodle, "m_AvailableCountText").text);
        // A fourth stroke gets DG_DoodleNoAvailableCount, and the reward can't be claimed while
        // the picture stands at 60%.
        doodle.OnClickBrush((int)EDGActivityDoodleBrushTypes.Pink);
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_DoodleNoAvailableCount)));
        doodle.OnClickGetReward();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidReward)));

        // The member's two strokes add 40 more, so the picture is complete at 100%.
        for (int i = 0; i < 2; i++)
        {
            member.Send(new DoodleDGActivityDoodleReq { GroupId = group.Info.id, BrushType = EDGActivityDoodleBrushTypes.Purple });
            Assert.Equal(ErrorID.Success, member.WaitFor<DoodleDGActivityDoodleRsp>().Error);
        }
        Assert.Equal(100, group.DoodlePercent);
        // Reopening the doodle view refreshes it, so the reward button appears.
        Window<MyGuildActivityView>().OnShowDoodle();
        Assert.True(RunUntil(() => Field<Button>(doodle, "m_RewardBtn").gameObject.activeSelf));
        doodle.OnClickGetReward();
        Assert.True(RunUntil(() => me.merits == Groups.DoodleReward && !Field<Button>(doodle, "m_RewardBtn").gameObject.activeSelf));
        // The reward pays out once: a second claim gets DG_InvalidReward and merits stay at
        // DoodleReward.
        doodle.OnClickGetReward();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidReward)));
        Assert.Equal(Groups.DoodleReward, me.merits);
    }

    [Fact]
    public void RedEnvelopesGoIntoTheGuildChatAndEachMemberOpensOneShare()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        RoleData role = Server.Data.Roles[group.Info.leaderId];
        role.CurrencyM = 120;
        // After changing the server record, the new CurrencyM is pushed to the client's attributes
        // through SendAttrs.
        ItemModule.SendAttrs(GameHarness.Server.SessionOf(role.RoleId), new Dictionary<string, object> { { "CurrencyM", role.CurrencyM } });
        OtherPlayer member = Member(group);
        OpenActivities().OnShowEnvelopeView();
        Assert.True(RunUntil(() => Window<MyGuildFortuneEnvelope>() != null));
        MyGuildFortuneEnvelope box = Window<MyGuildFortuneEnvelope>();
        // The envelope box opens with all three of its sub-views hidden.
        Assert.False(Field<EnvelopeDetailView>(box, "m_EnvelopeDetailView").gameObject.activeSelf);
        Assert.False(Field<SendEnvelopeView>(box, "m_SendEnvelopeView").gameObject.activeSelf);
        Assert.False(Field<GetEnvelopeView>(box, "m_GetEnvelopeView").gameObject.activeSelf);
        box.OnClickSendBtn();
        SendEnvelopeView send = Window<SendEnvelopeView>();
        Assert.Equal("X5", Field<Text>(send, "m_NormalCount").text);
        List<Toggle> kinds = Field<List<Toggle>>(send, "m_Toggles");
        Assert.Equal(3, kinds.Count);
        // The three kind toggles exclude each other, so clicking the second leaves only it on.
        Assert.True(UnityHost.Click(kinds[1].gameObject));
        Assert.Equal(new[] { kinds[1] }, kinds.Where(k => k.isOn));
        UnityHost.SetInputText(Field<InputField>(send, "m_Input"), "Happy dancing");
        send.OnClickConfirm();
        // Accepting the prompt sends the envelope. The member gets a Set notification with one
        // envelope of five shares, and CurrencyM drops from 120 to 70, a cost of 50.
        CommonUI.Instance.TipsBox.OnClickYes();
        RedEnvelopeInfo sent = member.WaitFor<DanceGroupRedEnvelopListNtf>(n => n.opType == EnvelopeOpType.Set).envelopeList.Single();
        Assert.Equal(5, sent.redEnvelopes.Count);
        Assert.Equal(70, role.CurrencyM);
        Assert.True(RunUntil(() => ChatLogic.Instance.GetChatTagData(EChatTag.DanceGroup).Any(c => c.Message == "Happy dancing")));
        // Lets ten frames run, so an Activity_RedEnvelopeNotExist tip raised by the send would
        // already be visible to the check below.
        RunFrames(10);
        Assert.False(Shows(Tip("Activity_RedEnvelopeNotExist")));

        // The member's first open pays it 10. A second open of the same envelope is refused as
        // already claimed.
        member.Send(new DanceGroupOpenRedEnvelopeReq { redEnvelopeId = sent.redEnvelopeId });
        Assert.Equal(ErrorID.Success, member.WaitFor<DanceGroupOpenRedEnvelopeRsp>().errorCode);
        Assert.Equal(10, member.Role.CurrencyM);
        member.Send(new DanceGroupOpenRedEnvelopeReq { redEnvelopeId = sent.redEnvelopeId });
        Assert.Equal(ErrorID.Activity_RedEnvelopeAlreadyClaimed, member.WaitFor<DanceGroupOpenRedEnvelopeRsp>().errorCode);

        // The local player opens a share from the list, taking CurrencyM from 70 to 80. Two of the
        // five shares now have an opener.
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<FortuneEnvelopeElem>().Any()));
        UnityHost.ActiveComponents<FortuneEnvelopeElem>().First().OnClick();
        Assert.True(RunUntil(() => Window<GetEnvelopeView>() != null));
        Window<GetEnvelopeView>().OnClickGetBtn();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 80));
        Assert.Equal(2, group.Envelopes[0].redEnvelopes.Count(s => s.openerId != 0));

        // A message typed in the envelope box's guild chat reaches the member as a chat
        // notification sent by the leader's role.
        GuildChatControl chat = box.GetComponentInChildren<GuildChatControl>();
        UnityHost.SetInputText(Field<InputField>(chat, "m_SendText"), "thanks crew");
        chat.OnSend();
        Assert.Equal(role.RoleId, member.WaitFor<PlayerChatNtf>(n => n.req.message == "thanks crew").info.id);
    }
}
