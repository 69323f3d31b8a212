using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class PersonalBoardJobTests
{
    private static PersonalInfoView OpenBoard(ulong playerId)
    {
        // Closes the board before each request, then runs two frames, so the wait below has to see
        // a view that opened for this request.
        CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        RunFrames(2);
        ClientNet.SendMessage(new GetPlayerAttrReq { playerId = playerId });
        // The check on AttrData.RoleId keeps a view that is still showing another role from
        // passing the wait.
        Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && Window<PersonalInfoView>().AttrData != null && Window<PersonalInfoView>().AttrData.RoleId == playerId));
        // the board opens on the personal info alone, the first opening too
        Assert.Null(Window<CoupleInfoView>());
        Assert.Null(Window<PhotoWallInfoView>());
        return Window<PersonalInfoView>();
    }

    [Fact]
    public void BoardShowsTheOtherPlayerAndAddsThemAsFriend()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            PersonalInfoView view = OpenBoard(other.Role.RoleId);
            Assert.True(Shows(other.Role.Name));
            Assert.True(Shows(other.Role.RoleId.ToString()));
            Assert.True(Shows("LV.1"));
            view.OnAddFriendBtnClick();
            ApplyFriendTipsBox apply = Window<ApplyFriendTipsBox>();
            Assert.NotNull(apply);
            apply.OnClickOk();
            // Adding the friend is checked on the receiving end: the other player's notice must
            // carry the main player's role id.
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, other.WaitFor<BeApplyAddFriendNtf>().applyInfo.id);
        }
    }

    [Fact]
    public void TheOtherPlayersWishListOpensFromTheBoard()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // The wish is added through the other player's own session, so the wish list read back
            // below has to come from that role.
            other.Send(new PlayerAddWishReq { goodsId = 5, index = 1 });
            Assert.Equal(Protocols.Error.ErrorID.Success, other.WaitFor<PlayerAddWishRsp>().errorCode);
            OpenBoard(other.Role.RoleId).OnWishClick();
            WishView wishes = CommonUI.Instance.WishView;
            // The wish view must be active and bound to the other role's id before its items are
            // checked.
            Assert.True(RunUntil(() => wishes.gameObject.activeInHierarchy && Field<ulong>(wishes, "m_RoleId") == other.Role.RoleId));
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WishItemCtrl>().Exists(w => w.WishItem.itemId == 1003)));
        }
    }

    [Fact]
    public void SignatureIsKeptAndShownToOthers()
    {
        EnterWorld();
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        PersonalInfoView view = OpenBoard(myId);
        UnityHost.SetInputText(Field<InputField>(view, "m_SignatureText"), "dance all night");
        // Ending the edit is what sends the signature. The wait below sees it stored on the
        // client's attributes.
        view.OnSignatureEndEdit();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.Sign == "dance all night"));
        using (OtherPlayer other = new OtherPlayer())
        {
            other.Send(new GetPlayerAttrReq { playerId = myId, useType = 1 });
            GetPlayerAttrRsp rsp = other.WaitFor<GetPlayerAttrRsp>();
            // The attributes arrive in encoded form. Decode must run before AttrsDict is read.
            rsp.ntf.Decode();
            Assert.Equal("dance all night", rsp.ntf.AttrsDict["Sign"]);
        }
    }

    [Fact]
    public void RenameSpendsTheRenameCardAndATakenNameIsRefused()
    {
        string name = EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // One rename card, item 5008. The loop tries the other player's name first and then a
            // free one.
            GiveMe(5008, 1);
            PersonalInfoView view = OpenBoard(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
            ModifyNameView rename = CommonUI.Instance.PersonalBoard.GetModifyNameView();
            foreach (string newName in new[] { other.Role.Name, name + "x" })
            {
                view.OnChangeNameBtnClick();
                Assert.True(rename.gameObject.activeSelf);
                UnityHost.SetInputText(Field<InputField>(rename, "m_NameInput"), newName);
                rename.OnClickConfirm();
                // The taken name is refused with the duplicate-role error, and the card count
                // stays at 1. Only the free name then goes through and spends the card.
                if (newName == other.Role.Name)
                {
                    Assert.True(RunUntil(() => Shows(Tip(Protocols.Error.ErrorID.Error_Create_Duplicated_Role.ToString()))));
                    CommonUI.Instance.TipsBox.OnClickOK();
                    Assert.Equal(1, ItemBagLogic.Instance.GetItemCount(5008));
                }
            }
            Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.Name == name + "x" && ItemBagLogic.Instance.GetItemCount(5008) == 0));
            Assert.NotNull(Server.Data.FindRoleByName(name + "x"));
            view.OnChangeNameBtnClick();
            // With no card left, the rename button offers to buy one instead of opening the rename
            // view.
            Assert.True(RunUntil(() => Shows(Tip("Item_NeedBuyItem", "Rename Card"))));
            CommonUI.Instance.TipsBox.OnClickNo();
            // Sent raw, with no card, so the refusal below comes from the server and not from the
            // client's button check.
            ClientNet.SendMessage(new PlayerChangeAttrReq { dictAttrs = new Dictionary<string, string> { { "Name", name + "y" } } });
            // the server refuses it, and the card (sold in the mall) is offered again
            Assert.True(RunUntil(() => CommonUI.Instance.TipsBox.gameObject.activeSelf && Shows(Tip("Item_NeedBuyItem", "Rename Card"))));
            Assert.Equal(name + "x", GamePlayer.MainPlayer.PlayerAttr.AttrData.Name);
        }
    }

    [Fact]
    public void BasicInfoSpendsTheInfoCard()
    {
        string name = EnterWorld();
        // One info card, item 5009, spent by the single confirm below.
        GiveMe(5009, 1);
        PersonalInfoView view = OpenBoard(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        view.OnModifyBasicInfoBtnClick();
        ModifyBasicInfoView info = CommonUI.Instance.PersonalBoard.GetModifyBasicInfoView();
        Assert.True(info.gameObject.activeSelf);
        UnityHost.SetInputText(Field<InputField>(info, "m_BirthdayInput"), "1999-05-06");
        info.OnClickLocation();
        // Passes true to include inactive children, so area 3 is found even if its item is not
        // active.
        System.Array.Find(info.GetComponentsInChildren<LocationItem>(true), l => l.GetAreaId() == 3).OnClick();
        info.OnClickConfirm();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.Location == 3 && ItemBagLogic.Instance.GetItemCount(5009) == 0));
        Assert.Equal(new System.DateTime(1999, 5, 6), GamePlayer.MainPlayer.PlayerAttr.AttrData.Birthday.Date);
        Assert.Equal(3, Server.Data.FindRoleByName(name).Location);
        // A second change with the card already spent is refused: a tip shows and the server keeps
        // location 3.
        ClientNet.SendMessage(new PlayerChangeAttrReq { dictAttrs = new Dictionary<string, string> { { "Birthday", "2001-01-01" }, { "Location", "1" } } });
        Assert.True(RunUntil(() => CommonUI.Instance.TipsBox.gameObject.activeSelf));
        Assert.Equal(3, Server.Data.FindRoleByName(name).Location);
    }

    [Fact]
    public void PopularitySpendsTheGivenFlowersAndWithoutThemOffersTheCart()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            // Three flowers, item 5001. One press of increase and a confirm spend two of them, so
            // popularity reads 2 and one flower is left.
            GiveMe(5001, 3);
            PersonalInfoView view = OpenBoard(other.Role.RoleId);
            view.OnPopularityBtnClick();
            Assert.True(RunUntil(() => Window<UseItemControl>() != null));
            UseItemControl use = Window<UseItemControl>();
            use.OnIncreaseBtnClick();
            use.OnConfirmBtnClick();
            Assert.True(RunUntil(() => Field<Text>(view, "m_PopularityValueText").text == "2" && ItemBagLogic.Instance.GetItemCount(5001) == 1));
            other.Send(new PlayerAddPopularityForSomeoneReq { targetPlayerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, itemId = 5001, itemCount = 1 });
            // The other player has no flowers, so its own request is answered with ItemNotEnough.
            Assert.Equal(Protocols.Error.ErrorID.ItemNotEnough, other.WaitFor<PlayerAddPopularityForSomeoneRsp>().errorCode);
            // Spends the last flower directly, so the bag reaches 0 before the button is tried
            // again.
            ClientNet.SendMessage(new PlayerAddPopularityForSomeoneReq { targetPlayerId = other.Role.RoleId, itemId = 5001, itemCount = 1 });
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5001) == 0));
            view.OnPopularityBtnClick();
            Assert.True(RunUntil(() => Shows(Tip("Item_NeedBuyItem", "Flower"))));
            // Answering yes to the buy tip opens the shopping cart.
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
        }
    }
}
