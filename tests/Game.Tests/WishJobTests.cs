using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class WishJobTests
{
    private static MoMoMallControl MallWithAWish()
    {
        Window<MenuBarControl>().OnBagBtnClick();
        Assert.True(RunUntil(() => Window<ItemBagControl>() != null));
        Window<ItemBagControl>().OnMallBtnClick();
        Assert.True(RunUntil(() => Window<MoMoMallControl>() != null));
        MoMoMallControl mall = Window<MoMoMallControl>();
        Assert.True(RunUntil(() => MomoMallData.Instance.GetMomoGoodByGoodId(5) != null));
        mall.OnShowWishOption(MomoMallData.Instance.GetMomoGoodByGoodId(5));
        Field<WishPanelControl>(mall, "m_WishPanelControl").OnClickWish();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems.Count == 1));
        Assert.Equal(1003, WishLogic.wishLogic.OwnWishData.WishItems[0].itemId);
        mall.OnShowWishPanel();
        return mall;
    }

    [Fact]
    public void AddViewAndDeleteAWishFromTheMall()
    {
        EnterWorld();
        MallWithAWish();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 1));
        UnityHost.ActiveComponents<WishItemCtrl>()[0].OnDelBtn();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems.Count == 0));
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 0));
    }

    [Fact]
    public void LightingAWishSpendsWishStars()
    {
        string name = EnterWorld();
        GameServer.ClientSession session = Server.Sessions().Find(s => s.Role != null && s.Role.Name == name);
        GameServer.ItemModule.Give(session, 5004, 2);
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5004) == 2));
        MallWithAWish();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 1));
        UnityHost.ActiveComponents<WishItemCtrl>()[0].OnLightBtn();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<UseItemControl>().Count == 1));
        UnityHost.ActiveComponents<UseItemControl>()[0].OnConfirmBtnClick();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems[0].wishStar == 1));
        Assert.Equal(1, GameServer.ItemModule.Find(session.Role, 5004).Count);
    }
}
