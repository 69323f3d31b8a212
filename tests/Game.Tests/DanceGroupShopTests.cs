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
    public void Dispose()
    {
        OtherPlayer.CloseAll();
    }

    private static ClientSession SessionOf(ulong roleId)
    {
        return Server.Sessions().First(s => s.Role != null && s.Role.RoleId == roleId);
    }

    private static bool ShowsTip(ErrorID error)
    {
        return Shows(SystemTips.GetTipsContent(error.ToString()));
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
        ItemModule.Give(SessionOf(me.id), 5102, 5);
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5102) == 5));
        OpenActivities().OnDonateBtnClick();
        PlayerDGDonateResBox box = Window<PlayerDGDonateResBox>();
        box.OnMaxResCount(1);
        Assert.Equal("X50", Field<Text>(box, "m_GetDGResouce").text);
        box.OnAffirmDonateRes();
        Assert.True(RunUntil(() => Shows(SystemTips.GetTipsContent("DG_DonateSuccess", new[] { "50", "50" })) && ItemBagLogic.Instance.GetItemCount(5102) == 0));
        Assert.Equal(50, group.Info.resource);
        Assert.Equal(50, me.contribution);
        Assert.Equal(50, me.merits);
        Assert.Null(ItemModule.Find(Server.Data.Roles[me.id], 5102));

        box.OnAffirmDonateRes();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.ItemNotEnough)));
        ClientNet.SendMessage(new PlayerDonateDGResourceReq { GroupId = group.Info.id, dictItemCount = { { 5001, 1 } } });
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_InvalidDonatedItem)));
        Assert.Equal(50, group.Info.resource);
    }

    [Fact]
    public void TheShopSellsForMeritsAndTheBoughtJacketIsWorn()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        DGMemberInfo me = group.Members[group.Info.leaderId];
        me.merits = 120;
        Window<MyGuildControl>().OnMallBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildMallView>() != null && UnityHost.ActiveComponents<MyGuildMallItem>().Any(i => i.m_MallItemInfo.m_nId == 5103)));
        MyGuildMallItem jacket = UnityHost.ActiveComponents<MyGuildMallItem>().Single(i => i.m_MallItemInfo.m_nId == 5103);
        Assert.True(Field<GameObject>(UnityHost.ActiveComponents<MyGuildMallItem>().Single(i => i.m_MallItemInfo.m_nId == 1005), "m_LockObj").activeSelf);
        Field<Toggle>(jacket, "m_MallItemSelect").isOn = true;
        UnityHost.Click(Field<Button>(jacket, "m_BuyItemBtn").gameObject);
        PayDGMallItemBox pay = Window<PayDGMallItemBox>();
        Field<Toggle>(pay, "m_ItemSelect_1").isOn = false;
        Field<Toggle>(pay, "m_ItemSelect_2").isOn = true;
        Assert.Equal("250", Field<Text>(pay, "m_DiscountPriceText").text);
        pay.OnPayForDGMallItem();
        Assert.True(RunUntil(() => ShowsTip(ErrorID.DG_NotEnoughExploit)));
        Field<Toggle>(pay, "m_ItemSelect_2").isOn = false;
        Field<Toggle>(pay, "m_ItemSelect_1").isOn = true;
        pay.OnPayForDGMallItem();
        RoleData role = Server.Data.Roles[me.id];
        Assert.True(RunUntil(() => ItemModule.Find(role, 5103) != null && ItemModule.Find(role, 5103).isEquiped));
        Assert.Equal(20, me.merits);
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(StaticData.EItemType.Cloth_Coat.ToString()) == 5103));
        Assert.True(RunUntil(() => Field<Text>(Window<MyGuildMallView>(), "m_Merit").text == "20"));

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
        Groups.CreateItemId = DanceGroupModule.CharterItemId;
        try
        {
            RoleData role = Server.Data.FindRoleByName(name);
            role.CurrencyM = 300;
            ItemModule.SendAttrs(SessionOf(role.RoleId), new Dictionary<string, object> { { "CurrencyM", role.CurrencyM } });
            OpenLobby().OnCreateBtnClick();
            CreateGuildView create = Window<CreateGuildView>();
            UnityHost.SetInputText(Field<InputField>(create, "m_GuildNameInput"), UniqueName("Crew"));
            create.OnCreateBtnClick();
            Assert.True(RunUntil(() => Shows(SystemTips.GetTipsContent("DG_LackOfCertificate"))));
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            Window<ShoppingCartControl>().OnPay();
            Assert.True(RunUntil(() => Shows(SystemTips.GetTipsContent("NotEnoughCoupon"))));
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(DanceGroupModule.CharterItemId) == 1));
            Assert.Equal(100, role.CurrencyM);
            create.OnCreateBtnClick();
            Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId != 0));
            Assert.Null(ItemModule.Find(role, DanceGroupModule.CharterItemId));
        }
        finally
        {
            Groups.CreateItemId = 0;
        }
    }
}
