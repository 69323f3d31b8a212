/*
 * These tests drive the activity center and the other activity windows of the world UI against the
 * game server that the harness runs. They write the server's role and activity data directly, then
 * check both the text the client shows and the server state after each claim. EnterWithCenter is
 * the usual way in: it enters the world, can change ActivityRoleData, asks for the list again so
 * the client sees the change, waits for activity statuses and opens the center. Tab, Tabs and
 * OpenTab find tabs by their shown name, and Status reads a Text field of a row. Refused claims
 * are sent as raw protocol requests and checked by the tip the client shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class ActivityJobTests
{
    /// Enters the world, keeps the role's activity state, and opens the activity center from the menu bar with
    /// its detail panels.
    private static GameServer.ActivityRoleData EnterWithCenter(out GameServer.RoleData role, Action<GameServer.ActivityRoleData> before = null, Action enter = null)
    {
        (enter ?? (() => EnterWorld()))();
        // The role is looked up by the main player's RoleId, so the test holds the same server
        // object the activity module changes.
        role = Server.Data.Roles[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId];
        // The returned object carries the claimed sets (ClaimedOf) and counters that the later
        // asserts read on the server side.
        GameServer.ActivityRoleData data = GameServer.ActivityRoleData.Of(role);
        if (before != null)
        {
            // The change is made after login, so the client's cached activity list is already
            // stale at this point.
            before(data);
            // Sending the list request again and waiting for the rewards notification makes red
            // dots and statuses reflect the change. Without a before action no request is sent,
            // and the list from login is used.
            Assert.True(Answered("L2U_Activity_PlayerActivityAvailableRewardsNtf", ActivityLogic.Instance.SendPlayerActivityGetListReq));
        }
        // Clicking the menu button before any status has arrived would open a center with no tabs.
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().GetAllActivityStatus().Count > 0));
        CommonUI.Instance.MenuBar.OnActivityBtnClick();
        Assert.True(RunUntil(() => Window<ActivityCenterControl>() != null));
        // A few frames let the center build its tabs and rows before the tests look them up.
        RunFrames(5);
        return data;
    }

    /// Runs frames until the logic's event has been sent after the action.
    private static bool Answered(string l2uEvent, Action action)
    {
        // A flag set by the listener records the reply, so RunUntil can poll it frame by frame.
        bool received = false;
        Callback listener = () => received = true;
        // The listener is added before the action, so a reply that comes back within the action's
        // own frame is not missed.
        EventManager.AddL2UEventListener(l2uEvent, listener);
        action();
        bool done = RunUntil(() => received);
        // The listener is removed even when RunUntil timed out, so later tests do not see a
        // leftover callback.
        EventManager.RemoveL2UEventListener(l2uEvent, listener);
        // Two more frames let the other listeners of the same event update the UI before the
        // caller asserts.
        RunFrames(2);
        return done;
    }

    private static List<ActivityTab> Tabs()
    {
        // Only active tabs count, so the tabs of the group that is not selected are left out.
        return UnityHost.ActiveComponents<ActivityTab>();
    }

    private static ActivityTab Tab(string name)
    {
        // Returns null when no active tab shows that name. OpenTab then throws on the click, while
        // the asserts that compare with null use this on purpose.
        return Tabs().Find(t => Field<Text>(t, "m_NameText").text == name);
    }

    [Fact]
    public void CenterListsTheServersActivitiesInTabsWithRedDots()
    {
        GameServer.RoleData role;
        // A recharge total of 150 reaches the first Total Recharge grade, which is what lights its
        // red dot.
        EnterWithCenter(out role, d => d.TotalRecharge = 150);
        List<string> names = Tabs().Select(t => Field<Text>(t, "m_NameText").text).ToList();
        Assert.Contains("Seven-Day Target", names);
        Assert.Contains("Total Recharge", names);
        // Total Online belongs to the Daily group, which is not the one selected when the center
        // opens. It appears only after OpenTab switches groups.
        Assert.DoesNotContain("Total Online", names);
        Assert.True(Field<GameObject>(Tab("Total Recharge"), "m_RedPoint").activeSelf);
        // With no consumption recorded, no Total Consumption grade is reached, so its dot stays
        // off.
        Assert.False(Field<GameObject>(Tab("Total Consumption"), "m_RedPoint").activeSelf);
    }

    private static void OpenTab(string name, bool daily = false)
    {
        // Daily tabs are not listed until the Daily group toggle is chosen. Limit tabs need no
        // switch.
        if (daily)
        {
            ActivityContent content = Field<ActivityContent>(Window<ActivityCenterControl>(), "m_ActivityContent");
            Toggle[] toggles = Field<Toggle[]>(content, "m_ActivityGroupToggles");
            // The group toggles are indexed by the ActivityGroupType value, so the cast picks the
            // Daily toggle.
            UnityHost.Click(toggles[(int)ActivityGroupType.Daily].gameObject);
            Assert.True(RunUntil(() => Tab(name) != null));
            // The Limit toggle turning off checks that the group toggles act as one exclusive set.
            Assert.False(toggles[(int)ActivityGroupType.Limit].isOn);
        }
        // Throws if no tab with this name is active, which makes a missing activity fail the test
        // at once.
        Tab(name).OnClick();
        // Three frames let the content panel fill its rows before the test looks them up.
        RunFrames(3);
    }

    private static string Status(Component elem, string field = "m_TxtStatus")
    {
        // Most rows keep their state in m_TxtStatus. Some row types hold it elsewhere, so callers
        // pass m_Status, m_TxtBtnDesc or m_TxtTimeRange.
        return Field<Text>(elem, field).text;
    }

    /// The first day's target (level 2) is reached by dancing a match; the next days' are not open yet.
    [Fact]
    public void SevenDayTargetClaimsAReachedTarget()
    {
        GameServer.RoleData role;
        GameServer.ActivityRoleData data = EnterWithCenter(out role, null, () =>
        {
            // Dancing a match alone before the center is opened is what meets the first day's
            // target.
            MatchJobTests.DanceAlone("Target");
            Window<SummarizeWnd>().OnLeaveDanceRoom();
            // Leaving the results screen returns to a wait room. The test waits up to 600 frames
            // for its creation to finish before checking the center.
            Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        });
        // The red dot can come up a few frames after the center opens, so it is waited for rather
        // than read once.
        Assert.True(RunUntil(() => Field<GameObject>(Tab("Seven-Day Target"), "m_RedPoint").activeSelf));
        List<string> names = Tabs().Select(t => Field<Text>(t, "m_NameText").text).ToList();
        // Comparing the list with its distinct form fails if a refresh added any tab twice.
        Assert.Equal(names.Distinct(), names);
        OpenTab("Seven-Day Target");
        List<ActivityElem7DaysTarget> elems = UnityHost.ActiveComponents<ActivityElem7DaysTarget>();
        // One row per day, seven in all, whether or not the day is open.
        Assert.Equal(7, elems.Count);
        Assert.Equal("Completed", Status(elems[0], "m_Status"));
        Assert.Equal("Not activated", Status(elems[1], "m_Status"));
        elems[0].OnClickReceiveBtn();
        Assert.True(RunUntil(() => Status(elems[0], "m_Status") == "Claimed"));
        // Activity 1's claimed set now holds target 1 on the server.
        Assert.Contains(1, data.ClaimedOf(1));
        // Once the only reachable target is claimed, nothing is left to claim and the tab's dot
        // goes out.
        Assert.True(RunUntil(() => !Field<GameObject>(Tab("Seven-Day Target"), "m_RedPoint").activeSelf));
    }

    [Fact]
    public void TotalRechargeClaimsEachReachedTotalOnce()
    {
        GameServer.RoleData role;
        // A total of 150 reaches only the first of the three grades, which gives the row statuses
        // Claim, Incomplete, Incomplete.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => d.TotalRecharge = 150);
        OpenTab("Total Recharge");
        List<ActivityTRechargeElem> elems = UnityHost.ActiveComponents<ActivityTRechargeElem>();
        Assert.Equal(new[] { "Claim", "Incomplete", "Incomplete" }, elems.Select(e => Status(e)).ToArray());
        elems[0].OnClickReceiveBtn();
        Assert.True(RunUntil(() => Status(elems[0]) == "Claimed"));
        // Activity 5's claimed set is exactly {1}: one claim records one target and adds nothing
        // else.
        Assert.Equal(new[] { 1 }, data.ClaimedOf(5).ToArray());
        // The first grade's reward is 10 M coins, paid into the server role. The next line waits
        // for the client's copy to catch up.
        Assert.Equal(10, role.CurrencyM);
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 10));
    }

    [Fact]
    public void DayRechargeShowsTodaysTotalAgainstEachGrade()
    {
        GameServer.RoleData role;
        // 60 recharged today reaches the first of the two daily grades.
        EnterWithCenter(out role, d => d.DayRecharge = 60);
        OpenTab("Day Recharge", true);
        List<DayRechargeElem> elems = UnityHost.ActiveComponents<DayRechargeElem>();
        Assert.Equal(new[] { "Claim", "Incomplete" }, elems.Select(e => Status(e)).ToArray());
        elems[0].OnClickReceiveBtn();
        // The status is read from rows found again at this point, not from the list taken before
        // the claim.
        Assert.True(RunUntil(() => Status(UnityHost.ActiveComponents<DayRechargeElem>()[0]) == "Claimed"));
    }

    [Fact]
    public void TotalConsumptionClaimsAReachedTotal()
    {
        GameServer.RoleData role;
        // 1000 consumed reaches both grades, so both rows offer Claim.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => d.TotalConsumption = 1000);
        OpenTab("Total Consumption");
        List<TConsumptionElem> elems = UnityHost.ActiveComponents<TConsumptionElem>();
        Assert.Equal(new[] { "Claim", "Claim" }, elems.Select(e => Status(e)).ToArray());
        // Only the second grade is claimed, and the set becomes {2}. This shows grades can be
        // claimed out of order and one at a time.
        elems[1].OnClickReceiveBtn();
        Assert.True(RunUntil(() => Status(elems[1]) == "Claimed"));
        Assert.Equal(new[] { 2 }, data.ClaimedOf(6).ToArray());
    }

    [Fact]
    public void TotalOnlineCountsTheRolesOnlineTime()
    {
        GameServer.RoleData role;
        // 15 × 60 = 900 seconds online reaches the first of the two online grades.
        EnterWithCenter(out role, d => d.OnlineSeconds = 15 * 60);
        OpenTab("Total Online", true);
        List<TOnlineElem> elems = UnityHost.ActiveComponents<TOnlineElem>();
        Assert.Equal(new[] { "Claim", "Incomplete" }, elems.Select(e => Status(e)).ToArray());
        elems[0].OnClickReceiveBtn();
        // After a claim this row type shows its state in m_TxtBtnDesc, not in m_TxtStatus.
        Assert.True(RunUntil(() => Status(elems[0], "m_TxtBtnDesc") == "Claimed"));
    }

    [Fact]
    public void ClaimOfATargetNotReachedOrAlreadyClaimedIsRefusedWithItsTips()
    {
        GameServer.RoleData role;
        // 100 recharged reaches grade 1 but not grade 2, so this test can try one target that is
        // reached and one that is not.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => d.TotalRecharge = 100);
        OpenTab("Total Recharge");
        List<ActivityTRechargeElem> elems = UnityHost.ActiveComponents<ActivityTRechargeElem>();
        // Clicking an unreached grade still sends the claim, and the server refuses it with
        // Activity_TargetNotCompleted.
        elems[1].OnClickReceiveBtn();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetNotCompleted.ToString()))));
        elems[0].OnClickReceiveBtn();
        Assert.True(RunUntil(() => Status(elems[0]) == "Claimed"));
        // The request is sent straight through ClientNet, past the row's button, so the server's
        // own check for a repeated claim is what gets tested.
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 5, targetId = 1 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetAlreadyClaimed.ToString()))));
        // After the refusal the set still holds target 1 only once.
        Assert.Equal(new[] { 1 }, data.ClaimedOf(5).ToArray());
    }

    private static void Give(GameServer.RoleData role, int itemId, int count)
    {
        // The item is added straight to the server role's bag, and the client learns of it only
        // through later activity data.
        role.Items.Add(new GridItem { ItemId = itemId, Count = count, LeftCDTime = -1, LeftLiveTime = -1, CreateTime = DateTime.Now });
    }

    [Fact]
    public void ItemExchangeSpendsTheTokensAndPaysTheRewardWithinEachRowsCount()
    {
        GameServer.RoleData role;
        EnterWithCenter(out role);
        // The 25 tokens of item 30001 are enough for two exchanges of row 1 but not for row 2, as
        // the checks below show.
        Give(role, 30001, 25);
        OpenTab("Item Exchange");
        ExchangeData exchange = ActivityLogic.Instance.GetActivityData().ExchangeActivityData;
        // The exchange data reports the token count the server holds, so the rows are read only
        // after it shows 25.
        Assert.True(RunUntil(() => exchange.CurrencyExchangeProps == 25 && UnityHost.ActiveComponents<ExchangeInfo>().Count == 2));
        List<ExchangeInfo> rows = UnityHost.ActiveComponents<ExchangeInfo>();
        Assert.Equal("25 /", Status(rows[0], "m_CurrentCount"));
        // With 25 tokens row 2 cannot be afforded, so its button starts disabled.
        Assert.False(Field<Button>(rows[1], "m_ExchangeButton").interactable);
        for (int i = 1; i <= 2; i++)
        {
            rows[0].OnClickExchangeButton();
            // Each exchange goes through a confirmation box, and the request is sent only once Yes
            // is pressed.
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => exchange.GetTimesById(1) == i));
        }
        // Two exchanges leave 5 of the 25 tokens, so each exchange of row 1 costs 10.
        Assert.Equal(5, exchange.CurrencyExchangeProps);
        // The two payouts together bring the role's G coins to 1000.
        Assert.Equal(1000, role.CurrencyG);
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG == 1000));
        // After two exchanges row 1's button turns off. The next request shows the server refuses
        // a third with Exchange_CountIsEnough.
        Assert.False(Field<Button>(UnityHost.ActiveComponents<ExchangeInfo>()[0], "m_ExchangeButton").interactable);
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 7, targetId = 1 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Exchange_CountIsEnough.ToString()))));
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 7, targetId = 2 });
        // Five tokens are too few for row 2, and the server refuses with ItemNotEnough.
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.ItemNotEnough.ToString()))));
        // Neither refusal spent tokens or counted an exchange.
        Assert.Equal(5, role.Items.Find(i => i.ItemId == 30001).Count);
        Assert.Equal(0, exchange.GetTimesById(2));
    }

    [Fact]
    public void DiscountBuyTopsUpCouponsWithMCoinsAndSellsOut()
    {
        GameServer.RoleData role;
        EnterWithCenter(out role);
        role.Coupon = 20;
        role.CurrencyM = 40;
        // The balances are set on the server role and pushed to the client, because the client
        // decides from its own copy whether the buy button is enabled.
        GameServer.ActivityModule.SendMoney(Server.SessionOf(role.RoleId));
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 40));
        OpenTab("Discount Buy");
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<ActivityDiscountBuyRewardElem>().Count == 2));
        List<ActivityDiscountBuyRewardElem> rows = UnityHost.ActiveComponents<ActivityDiscountBuyRewardElem>();
        Assert.True(Field<Button>(rows[0], "m_BuyButton").interactable);
        Assert.False(Field<Button>(rows[1], "m_BuyButton").interactable);
        // Row 1's price is taken from the coupons first and the rest from M coins: 20 coupons plus
        // 30 M give the 50 counted as consumption below, leaving 0 coupons and 10 M.
        rows[0].OnClickBuyButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        DiscountBuyData discount = ActivityLogic.Instance.GetActivityData().DiscountBuyData;
        Assert.True(RunUntil(() => discount.GetInfoById(1) == 1));
        Assert.Equal(0, role.Coupon);
        Assert.Equal(10, role.CurrencyM);
        TotalConsumptionData consumption = ActivityLogic.Instance.GetActivityData().TotalConsumptionData;
        // The buy counts toward Total Consumption with its full price of 50, coupons included.
        Assert.True(RunUntil(() => consumption.CurTotalConsumption == 50));
        role.CurrencyM += 100;
        // A quick buy of goods 1 after a 100 M top-up also counts as consumption, taking it from
        // 50 to 150.
        ClientNet.SendMessage(new PlayerQuickBuyGoodsReq { id = 1 });
        Assert.True(RunUntil(() => consumption.CurTotalConsumption == 150));
        // Which item lands in the bag depends on the role's sex: 1006 for a female role, 1002
        // otherwise.
        Assert.NotNull(role.Items.Find(i => i.ItemId == (role.Sex == ESex.Female ? 1006 : 1002)));
        Assert.True(RunUntil(() => !Field<Button>(UnityHost.ActiveComponents<ActivityDiscountBuyRewardElem>()[0], "m_BuyButton").interactable));
        // Row 2's button stayed disabled, and the server also refuses its target with
        // ItemNotEnough when it is asked directly.
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 18, targetId = 2 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.ItemNotEnough.ToString()))));
    }

    [Fact]
    public void FirstChargeShowsItsRewardsAndStaysOpenWhileUnpaid()
    {
        EnterWorld();
        // The first-charge window reads this data, so it is opened only after the data has
        // arrived.
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData.m_IsInitedData));
        Window<WorldUIControl>().OnShowFirstRechargePanel();
        Assert.True(RunUntil(() => Window<AcitvityFirstPayControl>() != null));
        Assert.True(Shows("2020-01-01 to 2030-12-31"));
        // Only the reward slots that have an entry are active, and there are two.
        Assert.Equal(2, Field<ActivityRewardItem[]>(Window<AcitvityFirstPayControl>(), "m_Reward").Count(r => r.gameObject.activeSelf));
        Window<AcitvityFirstPayControl>().OnGOTOCharge();
        Assert.True(RunUntil(() => Window<RechargeControl>() != null));
        // Opening the recharge window pays nothing, so the first charge stays open.
        Assert.True(ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData.canFirstCharge);
    }

    [Fact]
    public void CompensationIsOfferedOnceAndClaimed()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        // The compensation button depends on both the world window and a non-empty compensation
        // list.
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && ActivityLogic.Instance.GetActivityData().CompensateData.GetCompensateList().Count > 0));
        WorldUIControl world = Window<WorldUIControl>();
        Assert.True(RunUntil(() => Field<GameObject>(world, "m_BtnCompensate").activeSelf));
        // The count label shows the number of unclaimed compensations with an X prefix.
        Assert.Equal("X1", Field<Text>(world, "m_TxtCompensateNum").text);
        world.OnClickCompensate();
        Assert.True(RunUntil(() => Shows("Sorry for the maintenance of this week")));
        CompensateRewardControl control = Field<CompensateRewardControl>(world, "m_CompenstateRewardControl");
        control.OnClickReceiveBtn();
        // Claiming the only compensation hides both the button and its count.
        Assert.True(RunUntil(() => !Field<GameObject>(world, "m_BtnCompensate").activeSelf));
        Assert.False(Field<Text>(world, "m_TxtCompensateNum").gameObject.activeInHierarchy);
        // The claim is stored under activity 14 as target 1.
        Assert.Equal(new[] { 1 }, GameServer.ActivityRoleData.Of(role).ClaimedOf(14).ToArray());
        Assert.False(control.gameObject.activeSelf);
    }

    [Fact]
    public void DailyActivityPointsOpenTheChestsReached()
    {
        GameServer.RoleData role;
        // Three completions of target 3 and four of target 1 add up to the 40 points that the
        // window shows.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => { d.DailyTargetTimes[3] = 3; d.DailyTargetTimes[1] = 4; });
        // The world window is shown over the activity center, because the daily activity button
        // lives on it.
        UIManager.ShowUISync(EWndID.UI_World);
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null));
        Window<WorldUIControl>().OnClickDailyActivityBtn();
        Assert.True(RunUntil(() => Window<DailyActivityControl>() != null));
        DailyActivityControl daily = Window<DailyActivityControl>();
        Assert.Equal("40", Field<Text>(daily, "m_CurActivity").text);
        // Chest statuses: 1 can be claimed, 0 is not reached, and 2 (set after the claim below) is
        // claimed. 40 points reach only the first chest.
        Assert.Equal(new[] { 1, 0, 0 }, ActivityLogic.Instance.GetActivityData().DailyActivityData.Chests.Select(c => c.status).ToArray());
        // a chest shows its rewards as it is tapped; the reward button claims only a reached one
        List<DailyActivityChestItem> chests = UnityHost.ActiveComponents<DailyActivityChestItem>(daily.gameObject);
        DailyRewardTipBox tip = Field<DailyRewardTipBox>(daily, "m_DailyRewardTipBox");
        Assert.False(tip.gameObject.activeSelf);
        // Tapping a chest that is not reached still opens the tip with its rewards.
        Assert.True(UnityHost.Click(Field<GameObject>(chests[1], "m_ChestButton")));
        Assert.True(tip.gameObject.activeSelf);
        UnityHost.Click(Field<Button>(tip, "m_RewardButton").gameObject);
        // For a chest that is not reached, the tip's reward button does not open the reward box.
        Assert.False(Field<DailyRewardBox>(daily, "m_DailyRewardBox").gameObject.activeSelf);
        tip.OnClickClose();
        Assert.True(UnityHost.Click(Field<GameObject>(chests[0], "m_ChestButton")));
        Assert.True(UnityHost.Click(Field<Button>(tip, "m_RewardButton").gameObject));
        // The claim marks chest 0 as claimed (status 2).
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().DailyActivityData.Chests[0].status == 2));
        // Unlike the other activities, chests are stored by their zero-based index, so the first
        // chest is target 0.
        Assert.Equal(new[] { 0 }, data.ClaimedOf(19).ToArray());
        // Target 1 is the second chest, which 40 points have not reached, so the server refuses
        // it.
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 19, targetId = 1 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetNotCompleted.ToString()))));
    }

    [Fact]
    public void LevelUpAwardShowsEachLevelOfTheTableOnce()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        // The role returns to the server screen, so its level can be raised before the next login
        // reads it.
        EnterServer();
        role.Level = 5;
        Login(role.Account, "pw");
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 600));
        UpgradeAwardBox box = CommonUI.Instance.UpgradeAwardBox;
        // Logging in at level 5 shows the level-up award box by itself.
        Assert.True(RunUntil(() => Field<GameObject>(box, "m_ViewObject").activeSelf));
        // The first award shown is for level 2, and the server's LevelUpRewardLevel moves to it
        // when the box opens.
        Assert.Equal(2, GameServer.ActivityRoleData.Of(role).LevelUpRewardLevel);
        box.OnClickClose();
        // Closing the box moves on to the next table entry at or below the role's level, which is
        // 5 here. Levels 3 and 4 show no box.
        Assert.True(RunUntil(() => GameServer.ActivityRoleData.Of(role).LevelUpRewardLevel == 5 && Field<GameObject>(box, "m_ViewObject").activeSelf));
        box.OnClickClose();
        // Thirty frames give the box time to come back if any entry were left. None is, so it
        // stays closed.
        RunFrames(30);
        Assert.False(Field<GameObject>(box, "m_ViewObject").activeSelf);
        Assert.False(Field<Transform>(box, "m_ItemGroup").gameObject.activeInHierarchy);
        Assert.Equal(5, GamePlayer.MainPlayer.PlayerAttr.AttrData.LevelUpRewardLevel);
    }

    [Fact]
    public void ShoppingStreetGivesEachStageReachedInTurn()
    {
        GameServer.RoleData role;
        // 900 seconds online are enough for the first shopping street stage.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => d.OnlineSeconds = 15 * 60);
        UIManager.ShowUISync(EWndID.UI_World);
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null));
        ShoppingStreetBox box = Field<ShoppingStreetBox>(Window<WorldUIControl>(), "m_ShoppingStreetBox");
        Assert.False(box.gameObject.activeSelf);
        // The box's state comes from ShoppingStreetData, which the center has already loaded.
        Window<WorldUIControl>().OnClickShoppingStreet();
        ShoppingStreetData street = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
        Assert.Equal(ShoppingStreetStatus.Avaliable, street.ClaimStatus);
        Assert.True(Field<Button>(box, "m_GetButton").interactable);
        box.OnClickGoHomeOk();
        // Claiming moves the data to target 1 and turns the claim off until the next stage is
        // reached.
        Assert.True(RunUntil(() => street.TargetId == 1));
        Assert.Equal(ShoppingStreetStatus.UnAvaliable, street.ClaimStatus);
        Assert.Equal(new[] { 1 }, data.ClaimedOf(15).ToArray());
        ClientNet.SendMessage(new PlayerActivityClaimRewardReq { activityId = 15, targetId = 1 });
        // Asking for stage 1 again is refused as not completed, because the claim moved the data
        // past it.
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Activity_TargetNotCompleted.ToString()))));
    }

    [Fact]
    public void SevenDayCarnivalOpensTheDaysSinceTheRoleWasCreated()
    {
        GameServer.RoleData role;
        // Recording goods 1001 as already bought makes the first goods of day 1 show Bought.
        GameServer.ActivityRoleData data = EnterWithCenter(out role, d => d.ClaimedOf(9).Add(1001));
        // Creating the role one day ago makes the carnival count two days, so days 1 and 2 are
        // open.
        role.CreateTime = DateTime.Now.AddDays(-1);
        UIManager.ShowUISync(EWndID.UI_World);
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null));
        SevenDayCarnivalActivityControl carnival = Field<SevenDayCarnivalActivityControl>(Window<WorldUIControl>(), "m_SevemDayCarnivalCtrl");
        Assert.False(carnival.gameObject.activeInHierarchy);
        Window<WorldUIControl>().OnClickCanvinalActivityBtn();
        Assert.True(carnival.gameObject.activeInHierarchy);
        // The carnival data arrives after the window opens, and the test waits until it shows the
        // two days.
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().CrazyInfo != null && ActivityLogic.Instance.GetActivityData().CrazyInfo.days == 2));
        Toggle[] days = Field<Toggle[]>(carnival, "m_DayToggles");
        Assert.Equal(7, days.Length);
        // Day 2 (index 1) can be chosen, and day 3 cannot yet.
        Assert.True(days[1].interactable);
        Assert.False(days[2].interactable);
        Assert.True(UnityHost.Click(days[1].gameObject));
        Assert.True(UnityHost.Click(days[0].gameObject));
        // The day toggles are exclusive: after clicking day 2 and then day 1, only day 1 stays on.
        Assert.Equal(new[] { days[0] }, days.Where(d => d.isOn));
        List<Button> goods = Field<List<Button>>(carnival, "m_GoodsItems");
        Assert.Equal(new[] { "Bought", "Buy" }, goods.Select(g => g.GetComponentInChildren<Text>().text).ToArray());
        // Showing a day with a record already present sets m_HasRecord.
        Assert.True(carnival.m_HasRecord);
        role.CurrencyM = 200;
        // The server copy is pushed to the client, because the quick-buy window checks the
        // client's balance.
        GameServer.ActivityModule.SendMoney(Server.SessionOf(role.RoleId));
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 200));
        goods[1].onClick.Invoke();
        // Paying in the quick-buy window sends the carnival buy for the second goods.
        CommonUI.Instance.QuickBuyControl.Onpay();
        Assert.True(RunUntil(() => goods[1].GetComponentInChildren<Text>().text == "Bought"));
        // The buy cost 110 M, taking 200 down to 90, and gave one item 1002.
        Assert.Equal(90, role.CurrencyM);
        Assert.Equal(1, role.Items.Find(i => i.ItemId == 1002).Count);
        // Goods 1004 of day 2 is asked for directly. With 90 M the server refuses with
        // NotEnoughCurrencyM and takes nothing.
        ClientNet.SendMessage(new PlayerActivityCrazyRewardReq { activityId = 9, id = 2, goodsId = 1004 });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.NotEnoughCurrencyM.ToString()))));
        Assert.Equal(90, role.CurrencyM);
    }

    [Fact]
    public void DoubleExpListsTheWeekendsOfItsTable()
    {
        GameServer.RoleData role;
        EnterWithCenter(out role);
        OpenTab("Double EXP", true);
        List<DoubleRewardElem> elems = UnityHost.ActiveComponents<DoubleRewardElem>();
        // Each row shows one weekend from the table as a range from the first day's start to the
        // second day's end.
        Assert.Equal(new[] { "2026-12-12 00:00:00 - 2026-12-13 23:59:59", "2026-12-19 00:00:00 - 2026-12-20 23:59:59" }, elems.Select(e => Status(e, "m_TxtTimeRange")).ToArray());
        Assert.True(Shows("Double experience on weekends"));
    }

    [Fact]
    public void SigningInCountsForTheDailyChestThatGivesActivityTokens()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        // One completion of target 3 is seeded, so that signing in is what brings the points to 20
        // and reaches the first chest.
        GameServer.ActivityRoleData.Of(role).DailyTargetTimes[3] = 1;
        Window<WorldUIControl>().OnClickSignInBtn();
        Assert.True(RunUntil(() => Window<SignInControl>() != null && SignInLogic.signInLogic.HasInitSignInRewardList));
        RunFrames(5);
        // Signing in opens a mood board, and the sign-in is sent only after a mood is chosen and
        // confirmed.
        Window<SignInControl>().OnSignIn();
        MoodBoard board = Window<MoodBoard>();
        Field<List<MoodItem>>(board, "m_MoodItems")[0].Toggle.isOn = true;
        board.OnClickConfirmBtn();
        // The server records today's date in the role's sign-ins.
        Assert.True(RunUntil(() => role.SignIns.Contains(DateTime.Today)));
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().DailyActivityData.Chests[0].status == 1));
        UIManager.ShowUISync(EWndID.UI_World);
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null));
        Window<WorldUIControl>().OnClickDailyActivityBtn();
        Assert.True(RunUntil(() => Window<DailyActivityControl>() != null));
        Assert.Equal("20", Field<Text>(Window<DailyActivityControl>(), "m_CurActivity").text);
        Window<DailyActivityControl>().GetReward(0);
        // The first chest's reward adds 10 of item 30001, the token used by the item exchange.
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(30001) == 10));
    }

    [Fact]
    public void TheFirstOpeningShowsTheAnnouncementsThatLeadToTheirActivity()
    {
        EnterWorld();
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().GetAllActivityStatus().Count > 0));
        // The flag makes the center open on its announcements instead of the tabs. It is reset in
        // finally, because it is global state shared by every test in the collection.
        GlobalDefine.FirstTimeEnterWorld = true;
        try
        {
            CommonUI.Instance.MenuBar.OnActivityBtnClick();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<ActivityAnnouncementItem>().Count == 2));
            RunFrames(5);
            // The announcement is found by the activity id it carries. Activity 5 is Total
            // Recharge.
            UnityHost.ActiveComponents<ActivityAnnouncementItem>().Find(i => Field<PlayerActivityStatus>(i, "m_ActivityInfo").activityId == 5).OnClick();
            ActivityContent content = Field<ActivityContent>(Window<ActivityCenterControl>(), "m_ActivityContent");
            Assert.True(RunUntil(() => content.gameObject.activeSelf && Tab("Total Recharge") != null));
            Assert.Equal(5, Field<int>(content, "m_SelectedActivityId"));
            // Following an announcement closes the list, so no announcement item is left active.
            Assert.Empty(UnityHost.ActiveComponents<ActivityAnnouncementItem>());
        }
        finally
        {
            GlobalDefine.FirstTimeEnterWorld = false;
        }
    }

    [Fact]
    public void BuyingInTheMallCountsForTheDailyTarget()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        role.CurrencyG = 100;
        GameServer.ActivityModule.SendMoney(Server.SessionOf(role.RoleId));
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG == 100));
        // Clearing the cart makes sure the payment covers only item 5001.
        ShoppingCartData.Instance.ClearAllCartGood();
        ShoppingCartLogic.Instance.OnQuickBuyItem(5001);
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Window<ShoppingCartControl>().OnPay();
        DailyActivityData daily = ActivityLogic.Instance.GetActivityData().DailyActivityData;
        // The test waits for both the server bag and the client's point total. One mall buy is
        // worth 5 points.
        Assert.True(RunUntil(() => GameServer.ItemModule.Find(role, 5001) != null && daily.CurActivityPoints == 5));
        // The server counts the buy under the DA_Mall target.
        Assert.Equal(1, GameServer.ActivityRoleData.Of(role).DailyTargetTimes[(int)EDailyActivityTarget.DA_Mall]);
    }

    [Fact]
    public void ADailyTargetsGoLeadsToWhereItIsDone()
    {
        EnterWorld();
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().DailyActivityData.Chests != null));
        Window<WorldUIControl>().OnClickDailyActivityBtn();
        Assert.True(RunUntil(() => Window<DailyActivityControl>() != null));
        // The handler is private, so it is invoked by reflection with the target as its int
        // argument.
        typeof(DailyActivityControl).GetMethod("OnClickElementGo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Window<DailyActivityControl>(), new object[] { (int)EDailyActivityTarget.DA_CompleteSong });
        Assert.True(RunUntil(() => Window<DanceLobbyControl>() != null));
        Assert.Equal(EPlayerLocation.DANCELOBBY, GlobalDefine.s_CurPlayerLocation);
        // Going to the target closes the daily activity window.
        Assert.Null(Window<DailyActivityControl>());
    }
}
