/*
 * End-to-end tests that log a role into the in-memory game server and drive the client's windows:
 * bag, outfit presets, mall and cart, mail, gift codes, recharge, sign-in, buffs and rank lists.
 * EnterWith writes the role straight into the server's data before logging in, so each test starts
 * from a known role. Each test clicks controls or calls handlers, waits with RunUntil for the
 * client to reflect the server's reply, and asserts on both the client's logic singletons and the
 * server-side RoleData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RoleData = GameServer.RoleData;
using ItemModule = GameServer.ItemModule;
using Protocols;
using StaticData;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>
/// xUnit runs tests of one collection one after another. These tests need that, since they share
/// one client and one server through GameHarness.
/// </summary>
[Collection("Game")]
public class ItemsShopTests
{
    /// A role the server already keeps (with these items), logged in through the windows into the world.
    private static RoleData EnterWithItems(params int[] itemIds)
    {
        return EnterWith(r => { }, itemIds);
    }

    internal static RoleData EnterWith(Action<RoleData> setup, params int[] itemIds)
    {
        // The role and its account go into the server's tables before Login, so the login loads
        // this role exactly as set up here.
        EnterServer();
        string account = NewAccount();
        // The name takes the account's last six characters, so NewAccount must give at least six.
        RoleData role = new RoleData { RoleId = Server.Data.NewRoleId(), Account = account, Name = "R" + account.Substring(account.Length - 6), Birthday = "2000-01-01", CreateTime = DateTime.Now };
        Server.Data.Roles.Add(role.RoleId, role);
        Server.Data.Accounts.Add(account, new GameServer.AccountData { Name = account, Password = "pw", RoleId = role.RoleId });
        // Repeated ids stack into one entry. (5001, 5001, 5002) gives 5001 with count 2 and 5002
        // with count 1.
        foreach (int id in itemIds)
        {
            GridItem item = ItemModule.Find(role, id);
            if (item != null)
            {
                item.Count++;
            }
            else
            {
                // LeftLiveTime -1 is the value a cloth keeps after being renewed through good 1,
                // shown as Forever (see AnExpiredClothGoesToTheQuickCartAndBuyingRenewsIt).
                role.Items.Add(new GridItem { ItemId = id, Count = 1, LeftCDTime = -1, LeftLiveTime = -1 });
            }
        }
        // Setup runs after the items are added and before login. Its changes to coins, buffs, gift
        // codes or extra roles are already there when the client loads the role.
        setup(role);
        Login(account, "pw");
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 600));
        // Only the first item is awaited in the client's bag. With no items the condition holds at
        // once.
        Assert.True(RunUntil(() => (itemIds.Length == 0 || ItemBagLogic.Instance.GetItem(itemIds[0]) != null), 600));
        return role;
    }

    private static List<int> Shown(ItemBagControl bag)
    {
        // Reads the bag's m_ItemGroup field. Only active elements count as shown, in list order,
        // which callers sort when order is not under test.
        return Field<ItemBagItemGroup>(bag, "m_ItemGroup").ItemElemList.Where(e => e.gameObject.activeSelf).Select(e => e.ItemData.m_nId).ToList();
    }

    private static ItemBagControl OpenBag()
    {
        Window<MenuBarControl>().OnBagBtnClick();
        Assert.True(RunUntil(() => Window<ItemBagControl>() != null));
        // A few frames let the bag fill its item group before tests read it.
        RunFrames(5);
        return Window<ItemBagControl>();
    }

    [Fact]
    public void BagListsFiltersTriesOnAndSavesTheOutfit()
    {
        RoleData role = EnterWithItems(1002, 1003, 5001, 5001, 5002);
        ItemBagControl bag = OpenBag();
        // Clothes are the default tab. Props shows 5001 and 5002, the two 5001s being one entry of
        // count 2.
        Assert.Equal(new[] { 1002, 1003 }, Shown(bag).OrderBy(i => i));
        bag.OnClickFilterType(EItemBagTopBtnType.PropsBtn);
        Assert.Equal(new[] { 5001, 5002 }, Shown(bag).OrderBy(i => i));
        Assert.Equal(2, ItemBagLogic.Instance.GetItem(5001).Count);
        bag.OnClickFilterType(EItemBagTopBtnType.ClothesBtn);
        ItemElem coat = Field<ItemBagItemGroup>(bag, "m_ItemGroup").ItemElemList.First(e => e.ItemData.m_nId == 1002);
        bag.OnClickItemButton(coat);
        RunFrames(5);
        // Saving the tried-on coat must reach the server. The role's 1002 becomes equipped and the
        // player's Cloth_Coat attribute becomes 1002.
        bag.OnSaveBtnClick();
        Assert.True(RunUntil(() => Shows(Tip("ClothSaveSuccess"))));
        Assert.True(ItemModule.Find(role, 1002).isEquiped);
        Assert.Equal(1002, GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt("Cloth_Coat"));
        // The right-hand slot toggles are named Toggle plus the slot's enum value. Coat shows only
        // 1002, pant only 1003, and back to coat shows 1002 again, so each slot filter replaces
        // the previous one.
        UnityEngine.UI.Toggle coats = UnityHost.ActiveComponents<UnityEngine.UI.Toggle>().First(t => t.name == "Toggle" + (int)EItemBagRightToggleType.Cloth_Coat);
        Assert.Equal(Tip("ItemBag_Cloth_Coat"), coats.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
        UnityHost.Click(coats.gameObject);
        Assert.Equal(new[] { 1002 }, Shown(bag));
        UnityHost.Click(UnityHost.ActiveComponents<UnityEngine.UI.Toggle>().First(t => t.name == "Toggle" + (int)EItemBagRightToggleType.Cloth_Pant).gameObject);
        Assert.Equal(new[] { 1003 }, Shown(bag));
        UnityHost.Click(UnityHost.ActiveComponents<UnityEngine.UI.Toggle>().First(t => t.name == "Toggle" + (int)EItemBagRightToggleType.Cloth_Coat).gameObject);
        Assert.Equal(new[] { 1002 }, Shown(bag));
    }

    private static ItemElem Elem(ItemBagControl bag, int itemId)
    {
        return Field<ItemBagItemGroup>(bag, "m_ItemGroup").ItemElemList.First(e => e.gameObject.activeSelf && e.ItemData.m_nId == itemId);
    }

    [Fact]
    public void UsingAConsumableSpendsItOnTheServer()
    {
        RoleData role = EnterWithItems(5001, 5001, 5001, 5002);
        ItemBagControl bag = OpenBag();
        bag.OnClickFilterType(EItemBagTopBtnType.PropsBtn);
        // Clicking 5002 gives the ItemCannotUse tip, while clicking 5001 opens the use window.
        bag.OnClickItemButton(Elem(bag, 5002));
        Assert.True(RunUntil(() => Shows(Tip("ItemCannotUse"))));
        bag.OnClickItemButton(Elem(bag, 5001));
        UseItemControl use = Window<UseItemControl>();
        Assert.NotNull(use);
        // One increase, then confirm. One of the three 5001s is left on both client and server, so
        // two were used.
        use.OnIncreaseBtnClick();
        use.OnConfirmBtnClick();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5001) == 1));
        Assert.Equal(1, ItemModule.Find(role, 5001).Count);
    }

    [Fact]
    public void OutfitPresetsSaveRenameAndTryOn()
    {
        RoleData role = EnterWithItems(1002, 1006);
        ItemBagControl bag = OpenBag();
        bag.OnClickItemButton(Elem(bag, 1006));
        RunFrames(5);
        bag.OnClickFilterType(EItemBagTopBtnType.CollocationBtn);
        // The five presets must have arrived from the server before saving.
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetAllCollocations().Count == 5));
        // The check below expects the tried-on 1006 in preset 1.
        bag.OnSaveCollocationClick();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetCollocationById(1).ClothDict.ContainsValue(1006)));
        Assert.False(Shows("ClothSaveFail"));
        bag.OnRenameCollocationClick();
        RenameCollocation rename = Window<RenameCollocation>();
        // "Party dance night" (17 characters) is refused as too long. "Party" (5) is stored as the
        // name.
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(rename, "m_InputField"), "Party dance night");
        rename.OnClickOkBtn();
        Assert.True(RunUntil(() => Shows(Tip("ItemBag_RenameCollocationTooLong"))));
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(rename, "m_InputField"), "Party");
        rename.OnClickOkBtn();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetCollocationById(1).Name == "Party"));
        bag.OnClickFilterType(EItemBagTopBtnType.CollocationBtn);
        // Trying the renamed preset on and saving equips 1006 on the server.
        bag.OnTryOnCollocationClick();
        RunFrames(5);
        bag.OnSaveBtnClick();
        Assert.True(RunUntil(() => ItemModule.Find(role, 1006).isEquiped));
    }

    [Fact]
    public void APresetWithAnExpiredClothOffersToBuyItAgain()
    {
        RoleData role = EnterWith(r => r.Coupon = 100, 1002, 1006);
        ItemBagControl bag = OpenBag();
        bag.OnClickItemButton(Elem(bag, 1006));
        RunFrames(5);
        bag.OnClickFilterType(EItemBagTopBtnType.CollocationBtn);
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetAllCollocations().Count == 5));
        bag.OnSaveCollocationClick();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetCollocationById(1).ClothDict.ContainsValue(1006)));
        GridItem coat = ItemModule.Find(role, 1006);
        // The coat is expired on the server and the change is pushed with ItemUpdateNtf. The wait
        // also needs the mall to know a good for 1006 before the buy-again step.
        coat.isExpired = true;
        coat.LeftLiveTime = 0;
        Server.SessionOf(role.RoleId).Send(new ItemUpdateNtf { updateData = { coat } });
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(1006).m_IsExpired && MomoMallData.Instance.GetMomoGoodByItemId(1006) != null));
        bag.OnTryOnCollocationClick();
        CollocationErrorView error = Window<CollocationErrorView>();
        // The error view lists just the expired 1006. Buying puts good 3 in the cart, and paying
        // renews it for 80 of the 100 coupons.
        Assert.Equal(new[] { 1006 }, error.GetComponentsInChildren<ItemElem>().Select(e => e.ItemData.m_nId));
        error.OnBuyExpired();
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Assert.Equal(new[] { 3 }, ShoppingCartData.Instance.GetCartGoodList().Select(g => g.GoodId));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => !ItemBagLogic.Instance.GetItem(1006).m_IsExpired));
        Assert.Equal(20, role.Coupon);
    }

    private static ShoppingCartControl CartWith(int goodId)
    {
        MoMoMallControl mall = OpenMall();
        mall.PutGoodShoppingCart(goodId);
        mall.OnShowShoppingCart(false);
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        return Window<ShoppingCartControl>();
    }

    [Fact]
    public void CartCheckoutSpendsCouponsThenMCoins()
    {
        RoleData role = EnterWith(r => { r.Coupon = 30; r.CurrencyM = 100; });
        ShoppingCartControl cart = CartWith(1);
        // Good 1 shows as "Forever: 100". Deleting its row removes it, and it is put back before
        // paying.
        Assert.True(Shows("Forever: 100"));
        UnityHost.ActiveComponents<CartItem>().Single().OnDeleteBtnClick();
        Assert.False(Shows("Forever: 100"));
        cart.OnCloseShoppingCart();
        Window<MoMoMallControl>().PutGoodShoppingCart(1);
        Window<MoMoMallControl>().OnShowShoppingCart(false);
        Assert.True(RunUntil(() => Shows("Forever: 100")));
        cart.OnPay();
        // With 30 coupons against a price of 100, the client asks about the shortfall. Agreeing
        // spends all 30 coupons and 70 M, so M goes from 100 to 30.
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip("Mall_BuySuccess"))));
        Assert.Equal(1, ItemModule.Find(role, 1002).Count);
        Assert.Equal(0, role.Coupon);
        Assert.Equal(30, role.CurrencyM);
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 30 && ItemBagLogic.Instance.GetItem(1002) != null));
        // the wish star's pay type is M coins alone (EPayType.CurrencyM): the cart totals it in M and the server takes M, no G
        CommonUI.Instance.TipsBox.OnClickOK();
        Window<MoMoMallControl>().PutGoodShoppingCart(11);
        Window<MoMoMallControl>().OnShowShoppingCart(false);
        // m_TxtBMbFinalPrice is the M total. The wish star, good 11, costs 20 M, so M goes from 30
        // to 10 and G stays as it was.
        Assert.True(RunUntil(() => Field<UnityEngine.UI.Text>(cart, "m_TxtBMbFinalPrice").text == "20"));
        long g = role.CurrencyG;
        cart.OnPay();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 10 && ItemBagLogic.Instance.GetItemCount(5004) == 1));
        Assert.Equal(g, role.CurrencyG);
    }

    [Fact]
    public void ACartRowsTimeOptionIsTheOneBought()
    {
        RoleData role = EnterWith(r => r.CurrencyG = 1000);
        ShoppingCartControl cart = CartWith(5);
        UnityEngine.UI.Toggle[] options = UnityHost.ActiveComponents<CartItem>().Single().BuyTypeToggles;
        // The second time option becomes the only one on and prices the row at 900 G. Paying
        // leaves 1000 - 900 = 100 G and a 1003 that lives 30 days, 2,592,000 seconds.
        Assert.True(UnityHost.Click(options[1].gameObject));
        Assert.Equal(new[] { options[1] }, options.Where(t => t.isOn));
        Assert.True(Shows("900"));
        cart.OnPay();
        Assert.True(RunUntil(() => ItemModule.Find(role, 1003) != null));
        Assert.Equal(100, role.CurrencyG);
        Assert.Equal(30 * 86400, ItemModule.Find(role, 1003).LeftLiveTime);
    }

    /// The cart's totals by coin (ShoppingCartData.CalcTotalPrice: M, then G): a G good's price in G, as its time option
    /// changes, an M-only good's (the wish star) in M.
    [Fact]
    public void TheCartTotalsEachGoodInItsCoin()
    {
        EnterWith(r => { });
        ShoppingCartControl cart = CartWith(5);
        UnityEngine.UI.Text totalG = Field<UnityEngine.UI.Text>(cart, "m_TxtMbFinalPrice");
        UnityEngine.UI.Text totalM = Field<UnityEngine.UI.Text>(cart, "m_TxtBMbFinalPrice");
        // The G total follows good 5's option: 300, then 900. Adding the wish star sets the M
        // total to 20 without touching G. Unselecting good 5's row drops G to 0 while M stays 20.
        Assert.Equal(new[] { "300", "0" }, new[] { totalG.text, totalM.text });
        Assert.True(UnityHost.Click(UnityHost.ActiveComponents<CartItem>().Single().BuyTypeToggles[1].gameObject));
        Assert.Equal("900", totalG.text);
        cart.OnCloseShoppingCart();
        Window<MoMoMallControl>().PutGoodShoppingCart(11);
        Window<MoMoMallControl>().OnShowShoppingCart(false);
        Assert.True(RunUntil(() => totalM.text == "20"));
        Assert.Equal("900", totalG.text);
        CartItem jeans = UnityHost.ActiveComponents<CartItem>().Single(i => i.GetCartGoodInfo().GoodId == 5);
        Assert.True(UnityHost.Click(Field<UnityEngine.UI.Toggle>(jeans, "m_SelectToggle").gameObject));
        Assert.Equal(new[] { "0", "20" }, new[] { totalG.text, totalM.text });
    }

    [Fact]
    public void TooLittleMoneyIsRefusedAndOffersRecharge()
    {
        RoleData role = EnterWith(r => r.CurrencyM = 10);
        // The role has 10 M and no coupons against good 1's price of 100. Both shortfall tips come
        // in turn, nothing is bought, and M stays 10 on the server. Accepting the second tip opens
        // the recharge window.
        ShoppingCartControl cart = CartWith(1);
        cart.OnPay();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCurrencyM"))));
        Assert.Null(ItemModule.Find(role, 1002));
        Assert.Equal(10, role.CurrencyM);
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<RechargeControl>() != null));
    }

    [Fact]
    public void MailListsReadsDrawsAttachmentsAndDeletes()
    {
        RoleData role = EnterWith(r => { });
        Window<MenuBarControl>().OnMailBtnClick();
        Assert.True(RunUntil(() => Window<MailControl>() != null));
        // The operator's mail command, as used here, takes name, subject, text and an attachment
        // of item 5001 with count 2, separated by " | ".
        new GameServer.OperatorConsole(Server).Run("mail " + role.Name + " | Welcome | Two flowers for you | 5001,2");
        Assert.True(RunUntil(() => Shows("Welcome")));
        MailControl mail = Window<MailControl>();
        long id = MailLogic.Instance.GetMailList()[0].mailItemId;
        // Each mail row's button is named Mail plus the mail's id.
        UnityHost.Click(UnityHost.ActiveComponents<UnityEngine.UI.Button>().First(b => b.name == "Mail" + id).gameObject);
        Assert.True(RunUntil(() => Shows("Two flowers for you")));
        mail.OnClickDrawAttacher();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5001) == 2 && !MailLogic.Instance.HasAttachersToDraw(id)));
        Assert.Equal(2, ItemModule.Find(role, 5001).Count);
        // A second draw leaves the count at 2, so drawn attachments are not given again. The
        // delete also empties the server's mailbox.
        mail.OnClickDrawAttacher();
        mail.OnClickDelete();
        Assert.True(RunUntil(() => MailLogic.Instance.GetMailList().Count == 0 && Shows("Your mailbox is empty.")));
        Assert.False(Shows("Two flowers for you"));
        Assert.Empty(GameServer.MailModule.Of(Server).Mailbox(role.RoleId));
        Assert.Equal(2, ItemModule.Find(role, 5001).Count);
        mail.OnClickClose();
        Window<MenuBarControl>().OnMailBtnClick();
        // Reopening mail hides the world window, and closing it brings the world window back.
        Assert.True(RunUntil(() => Window<MailControl>() != null && Window<WorldUIControl>() == null));
        Assert.True(Shows("Your mailbox is empty.") && !Shows("Welcome"));
        mail.OnClickClose();
        Assert.True(RunUntil(() => Window<MailControl>() == null && Window<WorldUIControl>() != null));
    }

    [Fact]
    public void AGiftCodeGivesItsItemsOnceAndOthersAreRefused()
    {
        EnterWith(r => { });
        Window<WorldUIControl>().OnExchangeBtn();
        Assert.True(RunUntil(() => Window<ExchangeControl>() != null));
        ExchangeControl exchange = Window<ExchangeControl>();
        UnityEngine.UI.InputField input = Field<UnityEngine.UI.InputField>(exchange, "ExchangeNum");
        // Five digits are refused by the client for length. The ten-digit 1000000009 is unknown to
        // the server and gets Gift_CodeInvalid. 1000000001 is one of the server's codes, and its
        // items arrive with their listed counts.
        UnityHost.SetInputText(input, "12345");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Shows(Tip("Gift_CodeLengthIsInval"))));
        CommonUI.Instance.TipsBox.OnClickOK();
        UnityHost.SetInputText(input, "1000000009");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Shows(Tip(Protocols.Error.ErrorID.Gift_CodeInvalid.ToString()))));
        CommonUI.Instance.TipsBox.OnClickOK();
        List<ItemAddInfo> gift = GameServer.GiftModule.Of(Server).Codes["1000000001"];
        UnityHost.SetInputText(input, "1000000001");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Window<ChestControl>() != null && gift.All(i => ItemBagLogic.Instance.GetItemCount(i.itemId) == i.itemCount)));
        // The same code again gets Gift_RoleRewarded, and the first item's count is unchanged.
        UnityHost.SetInputText(input, "1000000001");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Shows(Tip(Protocols.Error.ErrorID.Gift_RoleRewarded.ToString()))));
        Assert.Equal(gift[0].itemCount, ItemBagLogic.Instance.GetItemCount(gift[0].itemId));
    }

    [Fact]
    public void RechargeOrdersButTheUnpaidBillingCreditsNothing()
    {
        RoleData role = EnterWith(r => r.CurrencyM = 5);
        // The test runs with the platform string MOMO. The finally puts back Internal, so later
        // tests in the collection do not inherit it.
        PCommonLogic.StrPlatform = "MOMO";
        try
        {
            Window<WorldUIControl>().OnClickRechargeBtn();
            Assert.True(RunUntil(() => Window<RechargeControl>() != null && Window<RechargeItem>() != null));
            // Buying leaves one unpaid server order for the role and the window waiting. A
            // cancelled payment then credits nothing: M stays 5 on both sides and the window stays
            // open.
            Window<RechargeItem>().OnBuyBtnClick();
            GameServer.RechargeModule recharge = GameServer.RechargeModule.Of(Server);
            Assert.True(RunUntil(() => recharge.UnpaidOrders.Values.Any(o => o.Key == role.RoleId) && Field<bool>(Window<RechargeControl>(), "m_StartWaiting")));
            RunFrames(30);
            CommonLogic.Instance.IOSPayFailed("cancelled");
            RunFrames(5);
            Assert.Equal(5, role.CurrencyM);
            Assert.Equal(5, GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM);
            Assert.NotNull(Window<RechargeControl>());
            // An unknown product id gets InvalidPayType and creates no second order.
            ClientNet.SendMessage(new GetOrderIdReq { productId = "no.such.product" });
            Assert.True(RunUntil(() => Shows(Tip(Protocols.Error.ErrorID.InvalidPayType.ToString()))));
            Assert.Equal(1, recharge.UnpaidOrders.Values.Count(o => o.Key == role.RoleId));
        }
        finally
        {
            PCommonLogic.StrPlatform = "Internal";
        }
    }

    [Fact]
    public void GiftCodeGivesItsPackageOnceAndOpensTheChest()
    {
        // The setup adds a code worth three 5001 to the server's gift table before login.
        RoleData role = EnterWith(r => GameServer.GiftModule.Of(Server).Codes["1234567890"] = new List<ItemAddInfo> { new ItemAddInfo { itemId = 5001, itemCount = 3 } });
        Window<WorldUIControl>().OnExchangeBtn();
        Assert.True(RunUntil(() => Window<ExchangeControl>() != null));
        ExchangeControl exchange = Window<ExchangeControl>();
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(exchange, "ExchangeNum"), "12345");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Shows(Tip("Gift_CodeLengthIsInval"))));
        CommonUI.Instance.TipsBox.OnClickOK();
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(exchange, "ExchangeNum"), "1234567890");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5001) == 3));
        Assert.True(RunUntil(() => Window<ChestControl>() != null));
        Assert.Equal(3, ItemModule.Find(role, 5001).Count);
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(exchange, "ExchangeNum"), "1234567890");
        exchange.OnClickExchange();
        Assert.True(RunUntil(() => Shows(Tip("Gift_RoleRewarded"))));
        Assert.Equal(3, ItemModule.Find(role, 5001).Count);
    }

    /// Signing in pays the reward of the cell it marks, the month's n-th: past the 10th (and not on a tenth) the role
    /// has signed in on the nine days before, so the 10th sign-in's cell (two flowers) differs from the day's (one).
    [Fact]
    public void SignInWithAMoodOncePerDay()
    {
        // On the 15th, 15 > 10 and 15 % 10 = 5, so before is 9 and the role has sign-ins on the
        // 14th down to the 6th. On the 20th or the 7th, before is 0.
        int before = DateTime.Today.Day > 10 && DateTime.Today.Day % 10 != 0 ? 9 : 0;
        RoleData role = EnterWith(r => r.SignIns.AddRange(Enumerable.Range(1, before).Select(d => DateTime.Today.AddDays(-d))));
        Window<WorldUIControl>().OnClickSignInBtn();
        Assert.True(RunUntil(() => Window<SignInControl>() != null && SignInLogic.signInLogic.HasInitSignInRewardList));
        RunFrames(5);
        Window<SignInControl>().OnSignIn();
        MoodBoard board = Window<MoodBoard>();
        // Confirming with no mood chosen gives the SignIn_SetMood tip. Choosing the second of
        // three moods then sets mood 2 and gives one buff.
        board.OnClickConfirmBtn();
        Assert.True(RunUntil(() => Shows(Tip("SignIn_SetMood"))));
        List<MoodItem> moods = Field<List<MoodItem>>(board, "m_MoodItems");
        Assert.Equal(3, moods.Count);
        moods[1].Toggle.isOn = true;
        board.OnClickConfirmBtn();
        Assert.True(RunUntil(() => SignInData.Instance.MoodId == 2 && BuffLogic.Instance.GetSortedBuffs().Count == 1));
        Assert.Contains(DateTime.Today, role.SignIns);
        // The role's single server-side buff must be the one the BuffTipsBox describes.
        BuffStaticData buff = StaticDataVisitor.Instance.GetDataById<BuffStaticData>(role.Buffs.Keys.Single());
        Assert.True(Window<BuffTipsBox>() != null && Shows("Today's buff: " + buff.Desc));
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(GameServer.SignInModule.RewardItemId) > 0));
        Assert.Equal(before + 1, SignInData.Instance.SignInRecords.Count);
        // The reward is the cell at index before: the 10th cell on the 15th, the 1st on the 20th.
        Assert.Equal(SignInData.Instance.SignInRewards[before].ItemCount, ItemBagLogic.Instance.GetItemCount(GameServer.SignInModule.RewardItemId));
        // A second sign-in is refused, and the server keeps before + 1 sign-ins.
        ClientNet.SendMessage(new SignInReq { month = SignInData.Instance.Month });
        Assert.True(RunUntil(() => Shows(Tip("SignIn_AlreadySignIn"))));
        Assert.Equal(before + 1, role.SignIns.Count);
    }

    [Fact]
    public void BuffsComeWithTheRoleLoginAndFromUsingAnItem()
    {
        // Buff 2 comes with the login. Buff 1 comes from using the single 5003, which is then gone
        // from the server.
        RoleData role = EnterWith(r => r.Buffs[2] = new BuffData { Id = 2, Timeout = DateTime.Now.AddHours(1) }, 5003);
        Assert.True(RunUntil(() => BuffLogic.Instance.GetSortedBuffs().Count == 1));
        ItemBagControl bag = OpenBag();
        bag.OnClickFilterType(EItemBagTopBtnType.PropsBtn);
        bag.OnClickItemButton(Elem(bag, 5003));
        Window<UseItemControl>().OnConfirmBtnClick();
        Assert.True(RunUntil(() => BuffLogic.Instance.GetSortedBuffs().Count == 2));
        List<BuffItem> brief = Field<List<BuffItem>>(CommonUI.Instance.RoleBrifeInfoUI, "m_BuffItems").Where(b => b.gameObject.activeSelf).ToList();
        // The brief info panel and BuffLogic both list the ids as 1, 2.
        Assert.Equal(new[] { 1, 2 }, brief.Select(b => b.BuffData.Id));
        Assert.Equal(new[] { 1, 2 }, BuffLogic.Instance.GetSortedBuffs().Select(b => b.Id));
        Assert.True(role.Buffs.ContainsKey(1));
        Assert.Null(ItemModule.Find(role, 5003));
    }

    /// Clicks a building of the world scene.
    internal static void EnterBuilding(string message)
    {
        // Unity's SendMessage calls the named method on the first WorldScene's object.
        UnityHost.ActiveComponents<WorldScene>()[0].gameObject.SendMessage(message);
    }

    /// The rank lists count what the roles did, by the period asked: the role's mall spending is in this week's
    /// consumption list and not in last week's; the all-time experience list orders the roles by their levels' total
    /// experience (LevelStaticData) and their experience.
    [Fact]
    public void RankListsCountWhatTheRolesDidByPeriod()
    {
        RoleData other = new RoleData { Account = NewAccount(), Birthday = "2000-01-01", CreateTime = DateTime.Now, Level = 5, Exp = 4 };
        other.Items.Add(new GridItem { ItemId = 1002, Count = 1, LeftLiveTime = -1, isEquiped = true });
        // The other role is added inside setup, so it takes an id from Server.Data and a name
        // built from the role's. It has level 5, 4 experience and an equipped 1002.
        RoleData role = EnterWith(r => { r.CurrencyM = 100; other.RoleId = Server.Data.NewRoleId(); other.Name = "K" + r.Name; Server.Data.Roles.Add(other.RoleId, other); });
        // Good 1 is bought with 100 M and no coupons, which this week's consumption list then
        // shows as 100.
        CartWith(1).OnPay();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip("Mall_BuySuccess"))));
        EnterBuilding("OnShowRank");
        Assert.True(RunUntil(() => Window<RankUIControl>() != null && RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.CURRWEEK, RANK_TYPE.CONSUME) != null));
        // Lists are fetched per tab, so this week's experience list, never asked for, is still
        // null.
        Assert.Null(RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.CURRWEEK, RANK_TYPE.EXP));
        RankInfoGroup group = RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.CURRWEEK, RANK_TYPE.CONSUME);
        Assert.Equal(100, group.m_RankList.Single(r => r.PlayerID == role.RoleId).KeyValue);
        Assert.Equal(100, group.m_SelfValue);
        System.Action<string> tab = name => Assert.True(UnityHost.Click(Window<RankUIControl>().transform.Find(name).gameObject));
        tab("m_ToggleLastWeek");
        Assert.True(RunUntil(() => RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.LASTWEEK, RANK_TYPE.CONSUME) != null));
        Assert.DoesNotContain(RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.LASTWEEK, RANK_TYPE.CONSUME).m_RankList, r => r.PlayerID == role.RoleId);
        // Last week has no entry for the role, so its own value text is hidden.
        Assert.False(Field<UnityEngine.UI.Text>(Window<RankUIControl>(), "m_TxtSelfKeyValue").gameObject.activeInHierarchy);
        tab("m_ToggleTotal");
        tab("m_ToggleLevel");
        // Choosing Total then Level leaves neither Consume nor This Week on.
        Assert.False(Field<UnityEngine.UI.Toggle>(Window<RankUIControl>(), "m_ToggleConsume").isOn || Field<UnityEngine.UI.Toggle>(Window<RankUIControl>(), "m_ToggleThisWeek").isOn);
        Assert.True(RunUntil(() => RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.TOTAL, RANK_TYPE.EXP) != null));
        group = RankLogic.Instance.GetRankList(RANK_PERIOD_TYPE.TOTAL, RANK_TYPE.EXP);
        // The other role's value is level 5's TotalExp plus its 4 experience. The role itself is
        // either not listed or ranked below it.
        Assert.Equal(StaticDataVisitor.Instance.GetDataById<LevelStaticData>(5).TotalExp + 4, group.m_RankList.Single(r => r.PlayerID == other.RoleId).KeyValue);
        int mine = group.m_RankList.FindIndex(r => r.PlayerID == role.RoleId);
        Assert.True(mine < 0 || group.m_RankList.FindIndex(r => r.PlayerID == other.RoleId) < mine);
        Assert.True(RunUntil(() => Shows(other.Name)));
        // The model view loads the other role's attributes and player, and its cloth view shows
        // the equipped 1002.
        Window<RankUIControl>().OnClickShowModelView(group.m_RankList.First(r => r.PlayerID == other.RoleId));
        RankModelView models = Field<RankModelView>(Window<RankUIControl>(), "m_RankModelView");
        Assert.True(RunUntil(() => Field<PlayerAttrData>(models, "m_PlayerAttrData") != null && Field<GamePlayer>(models, "m_FirstPlayer") != null));
        Assert.Equal(other.RoleId, Field<GamePlayer>(models, "m_FirstPlayer").PlayerAttr.AttrData.RoleId);
        models.OnShowClothView();
        Assert.True(RunUntil(() => Window<ClothView>() != null));
        Assert.Equal(new[] { 1002 }, UnityHost.ActiveComponents<ClothItem>().Select(c => c.ItemStaticData.Id));
    }

    [Fact]
    public void UsingABoxGivesItsContentsAndOpensTheChest()
    {
        RoleData role = EnterWithItems(5040);
        ItemBagControl bag = OpenBag();
        bag.OnClickFilterType(EItemBagTopBtnType.PropsBtn);
        bag.OnClickItemButton(Elem(bag, 5040));
        Window<UseItemControl>().OnConfirmBtnClick();
        // Box 5040 gives three 5001 and one 1005, shown as two entries in the chest, and is itself
        // used up. Clicking the chest closes it.
        Assert.True(RunUntil(() => Window<ChestControl>() != null && ItemBagLogic.Instance.GetItemCount(5001) == 3));
        Assert.Equal(2, Window<ChestControl>().GetComponentsInChildren<CommonItemBrief>().Length);
        Assert.Null(ItemModule.Find(role, 5040));
        Assert.Equal(1, ItemModule.Find(role, 1005).Count);
        Window<ChestControl>().OnPointerClick();
        Assert.True(RunUntil(() => Window<ChestControl>() == null));
    }

    [Fact]
    public void TheItemDetailsBuyButtonPutsTheItemInTheCart()
    {
        RoleData role = EnterWith(r => r.CurrencyM = 150, 1002);
        ItemBagControl bag = OpenBag();
        // The details show 1002's name and text. Buying a cloth already owned asks first, then
        // comes the coupon shortfall. 150 M less good 1's 100 leaves 50, and the server's 1002
        // count stays 1.
        Elem(bag, 1002).OnDetailBtnClick();
        Assert.True(RunUntil(() => Window<ItemDetailView>() != null && Shows("Red Coat") && Shows("Warm for winter")));
        Window<ItemDetailView>().OnBuyItemButton();
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => Shows(Tip("Mall_WhetherContinueBuyOwnedCloth"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM == 50 && Shows(Tip("Mall_BuySuccess"))));
        Assert.Equal(50, role.CurrencyM);
        Assert.Equal(1, ItemModule.Find(role, 1002).Count);
    }

    [Fact]
    public void AnotherPlayersOutfitIsShownAndBoughtAllAtOnce()
    {
        RoleData role = EnterWith(r => { r.Coupon = 100; r.CurrencyG = 500; });
        using (OtherPlayer other = new OtherPlayer())
        {
            // Items are added before GetPlayerAttrReq, so the reply carries them.
            other.Role.Items.Add(new GridItem { ItemId = 1002, Count = 1, LeftLiveTime = -1, isEquiped = true });
            other.Role.Items.Add(new GridItem { ItemId = 1003, Count = 1, LeftLiveTime = -1, isEquiped = true });
            ClientNet.SendMessage(new GetPlayerAttrReq { playerId = other.Role.RoleId });
            Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && Window<PersonalInfoView>().AttrData != null && Window<PersonalInfoView>().AttrData.RoleId == other.Role.RoleId));
            Window<PersonalInfoView>().OnClothBtnClick();
            Assert.True(RunUntil(() => Window<ClothView>() != null));
            Assert.Equal(new[] { 1002, 1003 }, UnityHost.ActiveComponents<ClothItem>().Select(c => c.ItemStaticData.Id).OrderBy(i => i));
            Window<ClothView>().OnBuyAllBtnClick();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            // Buy all puts goods 1 and 2 in the cart. Paying spends all 100 coupons and all 500 G.
            Assert.Equal(new[] { 1, 2 }, ShoppingCartData.Instance.GetCartGoodList().Select(g => g.GoodId).OrderBy(i => i));
            Window<ShoppingCartControl>().OnPay();
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(1002) != null && ItemBagLogic.Instance.GetItem(1003) != null));
            Assert.NotNull(ItemModule.Find(role, 1002));
            Assert.NotNull(ItemModule.Find(role, 1003));
            Assert.Equal(0, role.Coupon);
            Assert.Equal(0, role.CurrencyG);
        }
        OtherPlayer.CloseAll();
    }

    private static List<int> MallShows(MoMoMallControl mall)
    {
        // Frames run first, so the list reflects the last toggle change. Ids are sorted, so an
        // item sold by two goods appears twice.
        RunFrames(5);
        return UnityHost.ActiveComponents<MallGoodElement>().Select(e => e.ItemStaticData.Id).OrderBy(i => i).ToList();
    }

    internal static MoMoMallControl OpenMall()
    {
        Window<MenuBarControl>().OnBagBtnClick();
        Assert.True(RunUntil(() => Window<ItemBagControl>() != null));
        Window<ItemBagControl>().OnMallBtnClick();
        // Good 6 being known is taken as the mall data having arrived.
        Assert.True(RunUntil(() => Window<MoMoMallControl>() != null && MomoMallData.Instance.GetMomoGoodByGoodId(6) != null));
        return Window<MoMoMallControl>();
    }

    [Fact]
    public void MallFiltersShowTheGoodsOfTheChosenKind()
    {
        EnterWithItems();
        MoMoMallControl mall = OpenMall();
        UnityEngine.UI.Toggle[] filters = Field<UnityEngine.UI.Toggle[]>(mall, "m_FilterToggles");
        filters[(int)EMomoMallGoodFilterType.Recommend].isOn = true;
        Assert.True(RunUntil(() => MallShows(mall).Count > 0));
        filters[(int)EMomoMallGoodFilterType.Accessories].isOn = true;
        Assert.Empty(MallShows(mall));
        filters[(int)EMomoMallGoodFilterType.Clothes].isOn = true;
        // 1003 appears twice because goods 2 and 5 both sell it.
        Assert.Equal(new[] { 1002, 1003, 1003, 1006 }, MallShows(mall));
        MallGoodsToggleItem jacketsItem = Field<MallGoodsTogglesGroup>(mall, "m_RightToggleParent").ToggleItems.First(t => t.ToggleType == "ClothJacket");
        Assert.Equal(Tip("Mall_ClothJacket"), Field<UnityEngine.UI.Text>(jacketsItem, "m_NameText").text);
        UnityEngine.UI.Toggle jackets = jacketsItem.GetComponent<UnityEngine.UI.Toggle>();
        jackets.isOn = true;
        // The jacket sub-filter keeps 1002 and 1006 and leaves exactly one sub-toggle on.
        Assert.Equal(new[] { 1002, 1006 }, MallShows(mall));
        Assert.Single(Field<MallGoodsTogglesGroup>(mall, "m_RightToggleParent").ToggleItems, t => t.GetComponent<UnityEngine.UI.Toggle>().isOn);
        filters[(int)EMomoMallGoodFilterType.Props].isOn = true;
        List<int> shown = MallShows(mall);
        Assert.Contains(5001, shown);
        Assert.Contains(5030, shown);
        Assert.DoesNotContain(1002, shown);
    }

    [Fact]
    public void AnExpiredClothGoesToTheQuickCartAndBuyingRenewsIt()
    {
        // The role starts with 1002 expired (LeftLiveTime 0). Clicking it in the bag opens the
        // cart holding good 1 alone.
        RoleData role = EnterWith(r => { r.Coupon = 100; r.Items.Add(new GridItem { ItemId = 1002, Count = 1, LeftLiveTime = 0, isExpired = true }); });
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(1002) != null && MomoMallData.Instance.GetMomoGoodByItemId(1002) != null));
        ItemBagControl bag = OpenBag();
        bag.OnClickItemButton(Elem(bag, 1002));
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Assert.Equal(new[] { 1 }, ShoppingCartData.Instance.GetCartGoodList().Select(g => g.GoodId));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => !ItemModule.Find(role, 1002).isExpired && !ItemBagLogic.Instance.GetItem(1002).m_IsExpired));
        // Renewal costs all 100 coupons and leaves LeftLiveTime -1, the Forever value of good 1.
        Assert.Equal(0, role.Coupon);
        Assert.Equal(-1, ItemModule.Find(role, 1002).LeftLiveTime);
    }

    [Fact]
    public void TheMallTriesOnARecommendedSuitAndAClothThenBuysTheOutfit()
    {
        // Recommend tries on 1002 and 1003, and trying 1006 then replaces 1002. The cart built
        // from the try-on holds goods 2 and 3, paid with 80 coupons and 500 G, and 1002 is not
        // bought.
        RoleData role = EnterWith(r => { r.Sex = ESex.Female; r.Coupon = 100; r.CurrencyG = 500; });
        EnterBuilding("OnEnterMall");
        Assert.True(RunUntil(() => Window<MoMoMallControl>() != null && MomoMallData.Instance.GetMomoGoodByGoodId(6) != null));
        MoMoMallControl mall = Window<MoMoMallControl>();
        // The recommend toggle is set only after the mall reports m_HasInited.
        Assert.True(RunUntil(() => Field<bool>(mall, "m_HasInited")));
        UnityEngine.UI.Toggle recommend = Field<UnityEngine.UI.Toggle[]>(mall, "m_FilterToggles")[(int)EMomoMallGoodFilterType.Recommend];
        recommend.isOn = true;
        Func<int, bool> wears = id => mall.IsOnCloth(GlobalFunc.GetStaticDataById<ItemStaticData>(id));
        Assert.True(RunUntil(() => wears(1002) && wears(1003)));
        mall.OnTryOnCloth(GlobalFunc.GetStaticDataById<ItemStaticData>(1006));
        Assert.True(RunUntil(() => wears(1006) && !wears(1002)));
        mall.OnShowShoppingCart(true);
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Assert.Equal(new[] { 2, 3 }, ShoppingCartData.Instance.GetCartGoodList().Select(g => g.GoodId).OrderBy(i => i));
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(1003) != null && ItemBagLogic.Instance.GetItem(1006) != null));
        Assert.Null(ItemModule.Find(role, 1002));
        Assert.Equal(20, role.Coupon);
        Assert.Equal(0, role.CurrencyG);
    }
}
