using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class WishJobTests
{
    [Fact]
    public void AddViewAndDeleteAWishFromTheMall()
    {
        EnterWorld();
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
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 1));
        UnityHost.ActiveComponents<WishItemCtrl>()[0].OnDelBtn();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems.Count == 0));
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 0));
    }
}
