/*
 * Plays the client's activity windows end to end against the test server, whose role and activity
 * data the tests read and change directly. Each test enters the world and seeds server-side state
 * such as items through Give, currency, star light or online time. It then drives the UI by
 * calling click handlers or UnityHost.Click, and confirms the common tips box where one pops up.
 * RunUntil waits for the client to catch up, and its result is asserted. Server bag counts are
 * checked next to client views, and some requests go straight through ClientNet so the server's
 * own refusals are exercised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// <summary>
/// Tests of one xUnit collection never run in parallel, which these need as they share the static
/// game client and server that the harness drives.
/// </summary>
[Collection("Game")]
public class ActivityDrawJobTests
{
    /// <summary>
    /// Finds the entered role on the server by the name EnterWorld returns, and waits until the
    /// world window is open and the client holds at least one activity status, so the activity
    /// buttons have data to act on.
    /// </summary>
    private static GameServer.ActivityRoleData Enter(out GameServer.RoleData role)
    {
        string name = EnterWorld();
        role = Server.Data.FindRoleByName(name);
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && ActivityLogic.Instance.GetActivityData().GetAllActivityStatus().Count > 0));
        return GameServer.ActivityRoleData.Of(role);
    }

    /// Gives the role items (or money) on the server, which tells the client as a reward would.
    private static void Give(GameServer.RoleData role, int itemId, int count)
    {
        // The reward text is the item id, the count and a zero joined by commas, e.g. Give(role,
        // 30002, 7) pays "30002,7,0"; the five frames let the client take in the server's notice
        // before the caller looks at the UI.
        GameServer.ActivityModule.Pay(Server.SessionOf(role.RoleId), itemId + "," + count + ",0");
        RunFrames(5);
    }

    /// <summary>
    /// Reads the server's bag, not the client's: the first stack with that id, or 0 when the role
    /// holds none.
    /// </summary>
    private static int Count(GameServer.RoleData role, int itemId)
    {
        GridItem item = role.Items.Find(i => i.ItemId == itemId);
        return item == null ? 0 : item.Count;
    }

    [Fact]
    public void PuzzleScrapesPiecesWithCardsAndPaysTheFinishedPage()
    {
        GameServer.RoleData role;
        GameServer.ActivityRoleData data = Enter(out role);
        // Seven cards: one for the single piece clicked below and five for the rest of the six,
        // leaving the one card that the later checks expect.
        Give(role, 30002, 7);
        Window<WorldUIControl>().OnClickPuzzleBtn();
        Assert.True(RunUntil(() => Window<PuzzleControl>() != null && UnityHost.ActiveComponents<PuzzlePiece>().Count == 6));
        Assert.False(Field<PuzzleRewardBox>(Window<PuzzleControl>(), "m_RewardBox").gameObject.activeSelf);
        // Piece index 2 on page 1 costs one card (7 to 6), and the server records that index under
        // page 1.
        Assert.True(UnityHost.Click(UnityHost.ActiveComponents<PuzzlePiece>()[2].gameObject));
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(1).alreadyScrapeRankeIndex.Contains(2)));
        Assert.Equal(6, Count(role, 30002));
        Assert.Equal(new[] { 2 }, data.Scraped[1].ToArray());
        // After the tips box is confirmed, use-all scrapes the five pieces left, so the cards drop
        // from 6 to 1 and the finished page pays one of item 1005.
        Assert.True(UnityHost.Click(Field<Button>(Window<PuzzleControl>(), "m_UseAllButton").gameObject));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(1).complate));
        Assert.Equal(1, Count(role, 30002));
        Assert.Equal(1, Count(role, 1005));
        Assert.True(Field<PuzzleRewardBox>(Window<PuzzleControl>(), "m_RewardBox").gameObject.activeSelf);
        Field<PuzzleRewardBox>(Window<PuzzleControl>(), "m_RewardBox").OnClickClose();
        Assert.True(RunUntil(() => Shows(Tip("Item_ReceiveItems2", "Straw Hat", Tip("All_Forever")))));
        Window<PuzzleControl>().OnClickNextPage();
        Assert.True(Shows(Tip("Activity_PuzzleRewardLable") + " 2:G coins"));
        // Both requests go straight to the server: one piece of page 2, and use-all again on the
        // already complete page 1; neither scrapes anything nor changes the card or item counts.
        ClientNet.SendMessage(new PlayerActivityScrapeActionReq { activityId = 21, pageIndex = 2, opKind = EScrapeOp.SCRAPE_OP_ONE, opPos = 0 });
        ClientNet.SendMessage(new PlayerActivityScrapeActionReq { activityId = 21, pageIndex = 1, opKind = EScrapeOp.SCRAPE_OP_ALL });
        RunFrames(30);
        Assert.False(data.Scraped.ContainsKey(2));
        Assert.Equal(1, Count(role, 30002));
        Assert.Equal(1, Count(role, 1005));
    }

    [Fact]
    public void SecretZoneOpensCardsWithKeysAndResetsForMCoins()
    {
        GameServer.RoleData role;
        GameServer.ActivityRoleData data = Enter(out role);
        // Two keys: the view's count text must read 2 before a card is opened, and opening one
        // spends one.
        Give(role, 30003, 2);
        Window<WorldUIControl>().OnClickSecretZoneBtn();
        Assert.True(RunUntil(() => Window<SecretZoneControl>() != null));
        SecretZoneView view = Field<SecretZoneView>(Window<SecretZoneControl>(), "m_MainView");
        Assert.True(RunUntil(() => Field<Text>(view, "m_ItemCountText").text == "2"));
        SecretZoneCardItem[] cards = Field<SecretZoneCardItem[]>(view, "m_ItemList");
        // The prize is read from the server's card before opening; an id of 3 or less is counted
        // as the role's G currency and any other id as a bag count, so the later check can tell
        // the prize was paid.
        int prize = data.SecretCards[1].cardItem.ItemId;
        int had = prize <= 3 ? (int)role.CurrencyG : Count(role, prize);
        cards[1].OnCoverClick();
        Assert.True(RunUntil(() => cards[1].IsOpen && !view.IsDrawing));
        Assert.Equal(1, data.SecretCards[1].opened);
        Assert.Equal(1, Count(role, 30003));
        Assert.True((prize <= 3 ? (int)role.CurrencyG : Count(role, prize)) > had);
        // Refreshing while short of M fails with that tip and leaves the one opened card as it is.
        view.OnRefreshBtnClick();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.NotEnoughCurrencyM.ToString()))));
        Assert.Equal(1, data.SecretCards.Count(c => c.opened == 1));
        // Twenty of item 2 are given; the next refresh leaves the role with no M and closes every
        // card on both client and server.
        Give(role, 2, 20);
        view.OnRefreshBtnClick();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => role.CurrencyM == 0 && !cards[1].IsOpen));
        Assert.Equal(0, data.SecretCards.Count(c => c.opened == 1));
        // With one key left the draw asks to buy keys; a second yes opens the cart holding only
        // good 32, and still no card is open.
        view.OnDrawBtnClick();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(Shows(Tip("Item_NeedBuyItem", "Secret Key")));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Assert.Equal(new[] { 32 }, ShoppingCartData.Instance.GetCartGoodList().Select(g => g.GoodId).ToArray());
        Assert.Equal(0, data.SecretCards.Count(c => c.opened == 1));
    }

    [Fact]
    public void RouletteDrawsWithCoinsAndExchangesThePoints()
    {
        GameServer.RoleData role;
        GameServer.ActivityRoleData data = Enter(out role);
        // One coin, so one draw empties it and a later request has nothing to spend.
        Give(role, 30004, 1);
        Window<WorldUIControl>().OnClickRouletteBtn();
        Assert.True(RunUntil(() => Window<RouletteControl>() != null));
        RltDrawView draw = Field<RltDrawView>(Window<RouletteControl>(), "m_RltDrawView");
        Assert.True(RunUntil(() => Field<Text>(draw, "m_RltItemCountText").text == "1"));
        Assert.Equal(6, UnityHost.ActiveComponents<RltRewardItem>(draw.gameObject).Count);
        GameObject result = Field<RltResultView>(draw, "m_ResultView").gameObject;
        Assert.False(result.activeSelf);
        // The single draw spends the coin and earns 10 points, and the result view is checked only
        // once drawing has ended.
        draw.OnDrawBtnClick(1);
        Assert.True(RunUntil(() => !draw.IsDrawing && data.RoulettePoints == 10 && result.activeSelf));
        Assert.Equal(0, Count(role, 30004));
        Assert.True(RunUntil(() => Field<Text>(Window<RouletteControl>(), "m_RoulettePointsText").text == "10"));
        // Sent past the button with no coin left, so the server answers with its item-not-enough
        // error.
        ClientNet.SendMessage(new PlayerActivityRouletteDrawReq { activityId = 13, drawCount = 1, version = 1 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.ItemNotEnough.ToString()))));
        Window<RouletteControl>().OnExchangeBtnClick();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<RltPointsExchangeItem>().Count == 2));
        RltPointsExchangeItem charm = UnityHost.ActiveComponents<RltPointsExchangeItem>().Find(i => i.ItemInfo.ItemId == 5003);
        int charms = Count(role, 5003);
        charm.OnExchangeBtnClick();
        // The frames let the exchange box open before the first one found is confirmed.
        RunFrames(3);
        UnityHost.ActiveComponents<RltExchangeBox>()[0].OnClickOk();
        // Exchanging the charm adds two of item 5003 and uses up all 10 points.
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5003) == charms + 2));
        Assert.Equal(0, data.RoulettePoints);
        // with no coin the draw button offers one in the cart; the coin bought shows on the open roulette at once
        role.CurrencyM = 10;
        draw.OnDrawBtnClick(1);
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Field<Text>(draw, "m_RltItemCountText").text == "1"));
    }

    [Fact]
    public void StarDanceBottlesHoldTheStarLightThatBuysGoodsAndTheRankRewardComesAfterTheEnd()
    {
        // Creates and opens a dance group with the dance group tests' helper, then closes its
        // window to return to the world window, whose top-right star dance button the test waits
        // on.
        DanceGroupTests.CreateAndOpen(DanceGroupTests.UniqueName("Star"));
        Window<MyGuildControl>().OnCloseMyDanceGroupWnd();
        GameServer.RoleData role = Server.Data.Roles[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId];
        GameServer.ActivityRoleData data = GameServer.ActivityRoleData.Of(role);
        // Star light is set on the server to 150, more than the first bottle ends up holding.
        data.StarLight = 150;
        RightTopUI rightTop = Field<RightTopUI>(Window<WorldUIControl>(), "m_TopRightUI");
        Assert.True(RunUntil(() => Field<StarDanceMenuButton>(rightTop, "m_StarDanceBtn").State == EStarDanceMenuButtonState.Opening));
        rightTop.OnClickStarDanceBtn();
        Assert.True(RunUntil(() => Window<StarDanceControl>() != null && UnityHost.ActiveComponents<StarBottleItem>().Count == 4));
        List<StarBottleItem> bottles = UnityHost.ActiveComponents<StarBottleItem>();
        // Buying the first bottle shows 100 both as the maximum and as the current star light, not
        // the 150 set above. Buying it again exceeds its count, and the second bottle is refused
        // for lack of M.
        bottles[0].OnBuyBtnClick();
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().StarDanceData.MaxStarLight == 100));
        Assert.Equal(100, ActivityLogic.Instance.GetActivityData().StarDanceData.CurStarLight);
        Assert.True(RunUntil(() => Shows(Tip("Mall_BuySuccess"))));
        CommonUI.Instance.TipsBox.OnClickOK();
        bottles[0].OnBuyBtnClick();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_StarDanceBottleNumExceed.ToString()))));
        bottles[1].OnBuyBtnClick();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.NotEnoughCurrencyM.ToString()))));
        Window<StarDanceControl>().OnExchangeBtnClick();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<StarDanceExgItem>().Count == 3));
        // Exchange slot 0 costs 50 of the 100 star light for two of item 5001 once the exchange
        // box is confirmed.
        Window<StarDanceControl>().ExgView.OnExgBtnClick(0, 50, new ItemAddInfo { itemId = 5001, itemCount = 2 });
        RunFrames(3);
        UnityHost.ActiveComponents<StarDanceExgBox>()[0].OnConfirmBtnClick();
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().StarDanceData.CurStarLight == 50));
        Assert.Equal(2, Count(role, 5001));
        Window<StarDanceControl>().OnRankBtnClick();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<StarDanceRankItem>().Count > 0));
        StarDanceRankView rank = UnityHost.ActiveComponents<StarDanceRankView>()[0];
        rank.OnDrawBtnClick();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_StarDanceActivityNotEnd.ToString()))));
        // The rank reward is refused until the activity ends, so activity 17's end time in the
        // server's table is moved to a day ago. The finally block puts it back, so other tests of
        // the collection see the activity unchanged.
        Dictionary<string, string> activity = GameServer.ActivityModule.Activity(17);
        string end = activity["EndTime"];
        try
        {
            activity["EndTime"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
            long g = role.CurrencyG;
            rank.OnDrawBtnClick();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<StarDanceRewardView>().Count == 1));
            // The rank reward pays 3000 G once; a second draw is refused, and the reopened rank
            // list marks the reward as drawn.
            Assert.Equal(g + 3000, role.CurrencyG);
            Assert.True(data.StarRankClaimed);
            rank.OnDrawBtnClick();
            Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_StarDanceAlreadyClaimed.ToString()))));
            Window<StarDanceControl>().OnRankBtnClick();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<StarDanceRankRewardItem>().Exists(r => Field<UnityEngine.GameObject>(r, "m_IsDrawnObj").activeSelf)));
        }
        finally
        {
            activity["EndTime"] = end;
        }
    }

    [Fact]
    public void EachDanceDrawsStarLightUpToTheCapacityAndCountsForTheDailyTarget()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // The second player's role data is set on the server before it creates its dance
            // scene.
            GameServer.ActivityRoleData data = GameServer.ActivityRoleData.Of(other.Role);
            data.Bottles[1] = 1;
            data.StarLight = 85;
            other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Stars" });
            other.WaitFor<PlayerJoinSceneRsp>();
            // Each finished song adds star light up to a cap of 100: 85 + 10 = 95, then 95 + 10 =
            // 105, which is held at 100.
            foreach (int expected in new[] { 95, 100 })
            {
                other.Send(new PlayerStartReq());
                other.WaitFor<PrepareStartNtf>();
                other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToStart });
                other.WaitFor<StartStageNtf>();
                other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
                Assert.Equal(expected, other.WaitFor<PlayerActivityStarDanceStateNtf>().curStarLight);
            }
            // Both songs count toward the daily complete-song target, including the one whose star
            // light hit the cap.
            Assert.Equal(2, data.DailyTargetTimes[(int)EDailyActivityTarget.DA_CompleteSong]);
        }
    }

    [Fact]
    public void OnlineGiftCountsDownToEachGiftAndPaysItOnce()
    {
        GameServer.RoleData role;
        GameServer.ActivityRoleData data = Enter(out role);
        // Fifteen minutes online are set on the server, and the list request makes the client
        // fetch the gift's targets again with that time.
        data.OnlineSeconds = 15 * 60;
        ActivityLogic.Instance.SendPlayerActivityGetListReq();
        TotalOnlineGiftData gift = ActivityLogic.Instance.GetActivityData().TotalOnlineGiftData;
        Assert.True(RunUntil(() => gift.TargetStatus != null && gift.CanReceive()));
        // With 900 seconds the first target is done, the second is not yet done and the third is
        // not yet open, and the countdown runs toward target 2.
        Assert.Equal(new[] { ACTIVITY_TARGET_STATUS_TYPE.COMPLETED, ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED, ACTIVITY_TARGET_STATUS_TYPE.UNOPENED }, gift.TargetStatus.ToArray());
        Assert.Equal(2, gift.CountdownTargetId);
        Assert.InRange(gift.CurTotalOnlineGiftSeconds, 800, 900);
        Assert.True(UnityHost.ActiveComponents<RightTopOnlineGiftBtn>().Count == 1);
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = gift.ActivityId, targetId = 1 });
        Assert.True(RunUntil(() => gift.TargetStatus[0] == ACTIVITY_TARGET_STATUS_TYPE.CLAIMED));
        // The reward is either one of item 5001 or 300 G, and either one shows that target 1 was
        // paid.
        Assert.True(Count(role, 5001) == 1 || role.CurrencyG == 300);
        // Claiming target 1 again is refused as already claimed, and target 3 is refused as not
        // completed.
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = gift.ActivityId, targetId = 1 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetAlreadyClaimed.ToString()))));
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = gift.ActivityId, targetId = 3 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetNotCompleted.ToString()))));
    }
}
