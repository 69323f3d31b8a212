/*
 * Walks the VIP windows of the world UI against the test server. It covers opening VIP with a card
 * from the bag, being offered to buy one without it, the daily reward, the special fairies and the
 * platform member gifts. Each test enters a fresh role through a setup action that fixes its VIP
 * level, due date and currency, and server-side effects are read from that role's data.
 */
using System;
using System.Linq;
using Protocols;
using RoleData = GameServer.RoleData;
using ItemModule = GameServer.ItemModule;
using UnityEngine;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class VipJobTests
{
    /// <summary>
    /// The entry's click handler is given null as its argument. The method waits for the VIP window
    /// before returning it.
    /// </summary>
    private static VipControl OpenVip()
    {
        CommonUI.Instance.VipEntry.OnClick(null);
        Assert.True(RunUntil(() => Window<VipControl>() != null));
        return Window<VipControl>();
    }

    [Fact]
    public void AVipCardFromTheEntryMakesTheRoleVip()
    {
        RoleData role = ItemsShopTests.EnterWith(r => { }, 5030);
        VipControl vip = OpenVip();
        Assert.True(Shows("Not activated"));
        Assert.Null(Window<VipOpenControl>());
        vip.OnClickOpenVipBtn();
        VipOpenControl open = Window<VipOpenControl>();
        Assert.True(Shows("VIP Week Card(1)"));
        VipSelectItem[] cards = Field<VipSelectItem[]>(Field<VipSelectItemGroup>(open, "m_Group"), "m_ItemList");
        // Select, then the same second slot, switches the shown card to one with a count of 0 and
        // then back again. OK below therefore uses the card held in the bag.
        open.OnClickSelect();
        Assert.True(UnityHost.Click(cards[1].gameObject));
        Assert.True(Shows("VIP Month Card(0)"));
        open.OnClickSelect();
        Assert.True(UnityHost.Click(cards[1].gameObject));
        Assert.True(Shows("VIP Week Card(1)"));
        open.OnClickOk();
        // OK uses up item 5030 and makes the role VIP level 1. The due date's day is today plus 7,
        // and the server role no longer holds the item.
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip && ItemBagLogic.Instance.GetItemCount(5030) == 0));
        Assert.Equal(1, GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel);
        Assert.Equal(DateTime.Today.AddDays(7), role.VipDueDate.Date);
        Assert.Null(ItemModule.Find(role, 5030));
        // the open window follows the change, without reopening
        Assert.True(RunUntil(() => Shows("VIP1") && Shows(role.VipDueDate.ToString("yyyy-MM-dd"))));
        Assert.True(RunUntil(() => Field<RectTransform>(CommonUI.Instance.VipEntry, "m_Vip").gameObject.activeSelf));
    }

    [Fact]
    public void WithoutACardTheOpenButtonOffersToBuyOne()
    {
        RoleData role = ItemsShopTests.EnterWith(r => r.CurrencyM = 50);
        // The mall must know the good for item 5030 before OK can put it in the shopping cart.
        Assert.True(RunUntil(() => MomoMallData.Instance.GetMomoGoodByItemId(5030) != null));
        OpenVip().OnClickOpenVipBtn();
        Window<VipOpenControl>().OnClickOk();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        Assert.Equal(5030, ShoppingCartData.Instance.GetCartGoodList().Single().MomoGood.ItemId);
        // Paying first gives NotEnoughCoupon, and going on with Yes gives NotEnoughCurrencyM, so
        // 50 of that currency buys nothing. The role gains no item and stays without VIP.
        Window<ShoppingCartControl>().OnPay();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCoupon"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Shows(Tip("NotEnoughCurrencyM"))));
        Assert.Null(ItemModule.Find(role, 5030));
        Assert.False(GameServer.VipModule.IsVip(role));
    }

    [Fact]
    public void AVipTakesTheDailyRewardOnceADay()
    {
        RoleData role = ItemsShopTests.EnterWith(r => { r.VipLevel = 1; r.VipDueDate = DateTime.Now.AddDays(3); });
        Assert.True(GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip);
        OpenVip().OnClickDailyRewardBtn();
        VipDailyRewardInfo daily = Window<VipDailyRewardInfo>();
        Assert.Single(UnityHost.ActiveComponents<VipRewardItem>());
        daily.OnClickVipDailyRewardBtn();
        // One claim sets the claimed flag and leaves 2 of item 5001 in the bag. A second claim the
        // same day is refused, and the server count stays at 2.
        Assert.True(RunUntil(() => VipLogic.Instance.VipGetDailyReward && ItemBagLogic.Instance.GetItemCount(5001) == 2));
        Assert.True(Shows(Tip("All_HaveGet")));
        daily.OnClickVipDailyRewardBtn();
        Assert.True(RunUntil(() => Shows(Tip("Vip_HaveBeenGetReward"))));
        Assert.Equal(2, ItemModule.Find(role, 5001).Count);
    }

    [Fact]
    public void ARoleThatIsNotVipGetsNoDailyRewardNorFairies()
    {
        RoleData role = ItemsShopTests.EnterWith(r => { });
        VipControl vip = OpenVip();
        vip.OnClickDailyRewardBtn();
        Assert.True(Shows(Tip("Vip_OpenVipToGetDailyRewardTip")));
        Window<VipDailyRewardInfo>().OnClickVipDailyRewardBtn();
        // Claiming anyway is refused with Vip_NotActivated, and no item is given.
        Assert.True(RunUntil(() => Shows(Tip("Vip_NotActivated"))));
        Assert.Null(ItemModule.Find(role, 5001));
        vip.OnClickFairyBtn();
        Assert.True(RunUntil(() => Window<VipFairyControl>() != null));
        // Twenty frames pass before the check, so the empty list is not merely a reply still on
        // its way.
        RunFrames(20);
        Assert.Empty(VipLogic.Instance.VipFairyDic);
    }

    [Fact]
    public void AVipHasTheSpecialFairiesUntilTheVipEnds()
    {
        RoleData role = ItemsShopTests.EnterWith(r => { r.VipLevel = 1; r.VipDueDate = DateTime.Now.AddDays(3); });
        OpenVip().OnClickFairyBtn();
        // A VIP gets four special fairies, and Cupid's entry holds the VIP due date. Wishing
        // without a partner gives Couple_NoCoupleInfo.
        Assert.True(RunUntil(() => VipLogic.Instance.VipFairyDic.Count == 4));
        Assert.Equal(role.VipDueDate, VipLogic.Instance.VipFairyDic[EVipSpecialFairy.Cupid]);
        Window<VipFairyControl>().OnClickWishButton();
        Assert.True(RunUntil(() => Shows(Tip("Couple_NoCoupleInfo"))));
    }

    [Fact]
    public void MomoMemberGiftsNeedThePlatformsWordWhichItsStandInNeverGives()
    {
        ItemsShopTests.EnterWith(r => { });
        // The platform string is set to MOMO for the member view and restored to Internal in
        // finally, so later tests in the collection see the usual value.
        PCommonLogic.StrPlatform = "MOMO";
        try
        {
            Window<WorldUIControl>().OnMMVIPViewBtn();
            MMVIPRewardGroup[] groups = Field<MMVIPRewardGroup[]>(Window<MMVIPControl>(), "m_MMVIPRewardGroups");
            for (int i = 0; i < groups.Length; i++)
            {
                // Each reward group is given member type i + 1, so group 0 gets type 1.
                groups[i].memberType = (EMomoMemberType)(i + 1);
            }
            Assert.True(RunUntil(() => VipLogic.Instance.IsInitedMMVIPReward));
            RunFrames(5);
            Assert.Equal(1, groups[0].GetComponentsInChildren<MMVIPRewardItem>().Length);
            // Group 0 lists one reward and its button is not interactable, yet calling the handler
            // directly still gives MomoMember_VipWrong.
            Assert.False(Field<GameObject>(groups[0], "m_GetRewardBtn").GetComponent<UnityEngine.UI.Button>().interactable);
            groups[0].OnClickGetReward();
            Assert.True(RunUntil(() => Shows(Tip("MomoMember_VipWrong"))));
        }
        finally
        {
            PCommonLogic.StrPlatform = "Internal";
        }
    }
}
