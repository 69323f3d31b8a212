/*
 * Integration tests that drive the mall's wish feature through the client UI and check the results
 * against the in-process game server. A shared helper opens the mall, makes one wish and opens the
 * wish panel. Each test then deletes the wish, lights it with the player's own stars, has a second
 * player light it before the owner receives it, or tries to receive it unlit. Results are awaited
 * through RunUntil conditions rather than read straight away. The xUnit collection keeps these
 * tests from running in parallel with others in "Game".
 */
using System.Linq;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class WishJobTests
{
    /// <summary>
    /// Makes a wish for good 5 and returns the mall with its wish panel open, after asserting that
    /// the wish holds item 1003 and needs the star count shown in the panel.
    /// </summary>
    private static MoMoMallControl MallWithAWish()
    {
        MoMoMallControl mall = ItemsShopTests.OpenMall();
        mall.OnShowWishOption(MomoMallData.Instance.GetMomoGoodByGoodId(5));
        WishPanelControl panel = Field<WishPanelControl>(mall, "m_WishPanelControl");
        string week = Field<Text>(panel, "m_TxtStarNum").text;
        // Selecting the second buy type must change the required star count, and the first reading
        // exists only to prove that change.
        UnityHost.Click(Field<Toggle[]>(panel, "m_ToggleBuyType")[1].gameObject);
        string stars = Field<Text>(panel, "m_TxtStarNum").text;
        Assert.NotEqual(week, stars);
        panel.OnClickWish();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems.Count == 1));
        Assert.Equal(1003, WishLogic.wishLogic.OwnWishData.WishItems[0].itemId);
        // A nonzero requirement keeps the lighting tests meaningful, since lighting must raise
        // wishStar toward it.
        Assert.NotEqual("0", stars);
        Assert.Equal(stars, WishLogic.wishLogic.OwnWishData.WishItems[0].needWishStar.ToString());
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
        // The delete button only asks for confirmation, and the wish is removed once the tips box
        // is answered yes.
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems.Count == 0));
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 0));
    }

    [Fact]
    public void LightingAWishSpendsWishStars()
    {
        string name = EnterWorld();
        // The player holds two of item 5004, and after one confirmation wishStar is 1 and one 5004
        // is left, so each star lit costs one such item.
        GiveMe(5004, 2);
        MallWithAWish();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 1));
        UnityHost.ActiveComponents<WishItemCtrl>()[0].OnLightBtn();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<UseItemControl>().Count == 1));
        UnityHost.ActiveComponents<UseItemControl>()[0].OnConfirmBtnClick();
        Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems[0].wishStar == 1));
        Assert.Equal(1, GameServer.ItemModule.Find(Server.Data.FindRoleByName(name), 5004).Count);
    }

    [Fact]
    public void AnotherPlayerLightsTheWishThenTheOwnerReceivesIt()
    {
        string name = EnterWorld();
        MallWithAWish();
        WishItem wish = WishLogic.wishLogic.OwnWishData.WishItems[0];
        using (OtherPlayer other = new OtherPlayer())
        {
            GameServer.ClientSession otherSession = Server.SessionOf(other.Role.RoleId);
            // The second player holds no 5004 yet, so this request fails with Wish_StarNotEnough,
            // and the identical request succeeds once exactly needWishStar of them are given.
            other.Send(new PlayerUseWishStarReq { targetId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, wishId = wish.wishId, wishStar = wish.needWishStar });
            Assert.Equal(ErrorID.Wish_StarNotEnough, other.WaitFor<PlayerUseWishStarRsp>().errorCode);
            GameServer.ItemModule.Give(otherSession, 5004, wish.needWishStar);
            other.Send(new PlayerUseWishStarReq { targetId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, wishId = wish.wishId, wishStar = wish.needWishStar });
            Assert.Equal(ErrorID.Success, other.WaitFor<PlayerUseWishStarRsp>().errorCode);
            Assert.True(RunUntil(() => WishLogic.wishLogic.OwnWishData.WishItems[0].wishStar == wish.needWishStar));
            Window<MoMoMallControl>().OnShowWishPanel();
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishRecordOther>().Count == 1));
            Assert.True(UnityHost.Click(Field<Toggle>(CommonUI.Instance.WishView, "m_RankingToggle").gameObject));
            // The ranking toggle swaps the record entries for ranking entries, so the record count
            // drops to zero.
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishRankingItem>().Count == 1 && UnityHost.ActiveComponents<WishRecordOther>().Count == 0));
            Assert.Equal(other.Role.Name, WishLogic.wishLogic.OwnWishData.WishStarRankings[0].playerInfo.name);
            Assert.True(WishLogic.wishLogic.OwnWishData.WishStarRecords[0].isGetWish);
            UnityHost.ActiveComponents<WishItemCtrl>()[0].OnReceiveBtn();
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(1003) != null && UnityHost.ActiveComponents<WishItemCtrl>().Count == 0));
            Assert.Empty(WishLogic.wishLogic.OwnWishData.WishItems);
            // The received item's remaining live time is taken from the wish's duration.
            Assert.Equal(wish.duration, GameServer.ItemModule.Find(Server.Data.FindRoleByName(name), 1003).LeftLiveTime);
        }
        OtherPlayer.CloseAll();
    }

    [Fact]
    public void AWishNotYetLitCannotBeReceived()
    {
        string name = EnterWorld();
        MallWithAWish();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Count == 1));
        UnityHost.ActiveComponents<WishItemCtrl>()[0].OnReceiveBtn();
        // Receiving an unlit wish shows the error tip, keeps the wish and gives the server-side
        // role no item 1003.
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Wish_StarNotEnough.ToString()))));
        Assert.Single(WishLogic.wishLogic.OwnWishData.WishItems);
        Assert.Null(GameServer.ItemModule.Find(Server.Data.FindRoleByName(name), 1003));
    }
}
