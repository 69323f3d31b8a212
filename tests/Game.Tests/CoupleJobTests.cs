/*
 * Drives the client's couple features end to end, both through its UI handlers and through
 * OtherPlayer sessions that send protocol requests directly. Each test checks client state
 * (CoupleLogic, the item bag, open windows) against the server's role and couple records. Most
 * tests begin with Couple(), which enters the world, pairs the local role with an opposite-sex
 * OtherPlayer and finishes with the couple formed. s_Me is shared static state set by
 * EnterWithPartner, and every later helper reads it, so that step must come first. Tests reach
 * later couple states by writing Server.Data records directly, then refresh the client so it sees
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;
using Xunit;
using static GameHarness;

/// <summary>
/// Every test drives the same static server, client singletons and s_Me. Putting them in one xUnit
/// collection keeps them from running in parallel with each other.
/// </summary>
[Collection("Game")]
public class CoupleJobTests
{
    /// <summary>
    /// The local player's server-side role record. EnterWithPartner sets it at the start of each
    /// test, and the helpers read it for ids, sex and couple id.
    /// </summary>
    internal static GameServer.RoleData s_Me;
    /// <summary>
    /// Item id the code treats as the love letter. An apply request without one fails with
    /// ItemNotEnough, and sending an application uses it up.
    /// </summary>
    private const int LoveLetter = 5800006;

    /// <summary>
    /// Enters with a fresh role and stores its server record in s_Me. It then creates a partner of
    /// the opposite sex, so applications between them don't hit Couple_SameSex. Only the partner
    /// gets a love letter here; the local bag gets none.
    /// </summary>
    private static OtherPlayer EnterWithPartner()
    {
        string name = EnterWorld();
        s_Me = Server.Data.FindRoleByName(name);
        OtherPlayer partner = new OtherPlayer(s_Me.Sex == ESex.Male ? ESex.Female : ESex.Male);
        partner.Role.Items.Add(new GridItem { ItemId = LoveLetter, Count = 1 });
        return partner;
    }

    private static CoupleData MyCouple()
    {
        // Returns the client's cached couple record, which changes only when server messages
        // arrive. Callers therefore poll it inside RunUntil, and it may be null before the first
        // update.
        return CoupleLogic.Instance.MyCoupleData.GetCoupleData();
    }

    /// Opens another's personal board from the operate panel, on its couple tab.
    private static void OpenCoupleTabOf(ulong roleId)
    {
        // Closing any open board first means the wait below can't be met by a board still showing
        // a different role.
        CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, null, roleId);
        Assert.True(RunUntil(() => Window<OperatePanel>() != null));
        Window<OperatePanel>().OnClickPlayerInfo();
        // Switching tabs is held back until the board's attribute data belongs to roleId and not
        // to a previously shown role.
        Assert.True(RunUntil(() => CommonUI.Instance.PersonalBoard.PlayerAttrData != null && CommonUI.Instance.PersonalBoard.PlayerAttrData.RoleId == roleId));
        CommonUI.Instance.PersonalBoard.OnCoupleBtnClick();
    }

    /// Opens the other's couple tab (the express box to them), and sends.
    private static void ExpressLove(OtherPlayer partner)
    {
        OpenCoupleTabOf(partner.Role.RoleId);
        // Waiting for the addressee line makes sure the express box is bound to this partner
        // before the message is typed into it.
        Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing() && Shows("To: " + partner.Role.Name)));
        // Writes into the private input field; PartnerAgrees later checks that this exact text
        // reached the partner.
        UnityEngine.UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(CommonUI.Instance.ExpressLoveControl, "m_ApplyMsgText"), "be mine");
        CommonUI.Instance.ExpressLoveControl.OnExpressBtnClick();
    }

    private static void PartnerAgrees(OtherPlayer partner)
    {
        // Blocks until the partner's session receives the application, then checks who sent it and
        // what it says before answering.
        PlayerApplyForCoupleNtf ntf = partner.WaitFor<PlayerApplyForCoupleNtf>();
        Assert.Equal(s_Me.RoleId, ntf.applyPlayerId);
        Assert.Equal("be mine", ntf.applyMsg);
        // Agrees by echoing back the applicant id and message taken from the notification.
        partner.Send(new PlayerAnswerApplyForCoupleReq { applyPlayerId = ntf.applyPlayerId, answerType = EAnswerType.Agree, applyMsg = ntf.applyMsg });
        // A non-zero CoupleId in the client cache shows that the server formed the couple and told
        // the client.
        Assert.True(RunUntil(() => MyCouple() != null && MyCouple().CoupleId != 0));
    }

    /// <summary>
    /// Runs the full happy path as setup for most tests. The local player is given the love letter
    /// first, so sending succeeds without a buy prompt. The board is closed at the end, so later
    /// steps start with no board open. The caller disposes the returned partner.
    /// </summary>
    internal static OtherPlayer Couple()
    {
        OtherPlayer partner = EnterWithPartner();
        GiveMe(LoveLetter, 1);
        ExpressLove(partner);
        PartnerAgrees(partner);
        CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        return partner;
    }

    /// The couple tab of a single player's board offers the express box (the love letter bought when there is none);
    /// once in a couple, a single player's couple tab only tells there is no couple.
    [Fact]
    public void LoveSentFromTheCoupleTabAndAgreedMakesACouple()
    {
        using (OtherPlayer partner = EnterWithPartner())
        using (OtherPlayer single = new OtherPlayer(partner.Role.Sex))
        {
            // This first send has no love letter in the local bag, so the buy prompt appears.
            // Declining it must leave the express box open, so the same box can send once the
            // letter is given.
            ExpressLove(partner);
            Assert.True(Shows(Tip("Item_NeedBuyItem", "Love Letter")));
            CommonUI.Instance.TipsBox.OnClickNo();
            Assert.True(CommonUI.Instance.ExpressLoveControl.IsShowing());
            GiveMe(LoveLetter, 1);
            CommonUI.Instance.ExpressLoveControl.OnExpressBtnClick();
            // The box closes only when the application was actually sent.
            Assert.False(CommonUI.Instance.ExpressLoveControl.IsShowing());
            PartnerAgrees(partner);
            Assert.Equal(CoupleState.InLove, MyCouple().CoupleState);
            Assert.True(CoupleLogic.Instance.IsMyLover(partner.Role.RoleId));
            // The application uses up the love letter, so the client bag count reaches zero.
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(LoveLetter) == 0));
            // Both server roles now carry the same couple id.
            Assert.Equal(s_Me.CoupleId, partner.Role.CoupleId);

            OpenCoupleTabOf(single.Role.RoleId);
            Assert.True(Shows(Tip("Couple_NoCoupleInfo")));
            Assert.False(CommonUI.Instance.ExpressLoveControl.IsShowing());
            // Dismissing the tip and closing the board leaves no UI open for the next test.
            CommonUI.Instance.TipsBox.OnClickOK();
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        }
    }

    [Fact]
    public void RefusedLoveTellsTheApplicantAndMakesNoCouple()
    {
        using (OtherPlayer partner = EnterWithPartner())
        {
            // Here the partner applies to the local player by protocol. The client therefore opens
            // the express box on the receiving side, where the refuse button lives.
            partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId, applyMsg = "be mine" });
            Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing()));
            CommonUI.Instance.ExpressLoveControl.OnRefuseBtnClick();
            // The refusal reaches the applicant as an apply response. The filter waits
            // specifically for the Couple_TargetRefuse code.
            Assert.NotNull(partner.WaitFor<PlayerApplyForCoupleRsp>(r => r.errorCode == ErrorID.Couple_TargetRefuse));
            // The server role still has couple id 0, so no couple was formed.
            Assert.Equal(0UL, s_Me.CoupleId);
        }
    }

    /// Opens my own personal board on its couple tab.
    private static CoupleInfoView OpenCoupleBoard()
    {
        PersonalBoardControl board = CommonUI.Instance.PersonalBoard;
        // Closes the board and lets two frames pass, then asks the server for the local player's
        // attributes directly.
        board.OnCloseBtnClick();
        RunFrames(2);
        ClientNet.SendMessage(new GetPlayerAttrReq { playerId = s_Me.RoleId });
        // Only attribute data for s_Me with a couple id set is accepted, so stale data from before
        // the couple was formed won't pass.
        Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && board.PlayerAttrData != null && board.PlayerAttrData.RoleId == s_Me.RoleId && board.PlayerAttrData.CoupleId != 0));
        // Waits until the info view's lover text equals the name the server holds for the lover of
        // s_Me in its couple record. This ensures the board reflects the current couple before the
        // couple tab is opened.
        Assert.True(RunUntil(() => Field<UnityEngine.UI.Text>(Window<PersonalInfoView>(), "m_LoverText").text == Server.Data.Roles[Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId).LoverOf(s_Me.RoleId)].Name));
        board.OnCoupleBtnClick();
        // A non-null CoupleData shows that the couple tab has loaded its data.
        Assert.True(RunUntil(() => Window<CoupleInfoView>() != null && Window<CoupleInfoView>().CoupleData != null));
        return Window<CoupleInfoView>();
    }

    [Fact]
    public void CoupleBoardShowsInfoMessagesInPagesBlessAndOath()
    {
        using (OtherPlayer partner = Couple())
        {
            CoupleInfoView view = OpenCoupleBoard();
            Assert.Equal(MyCouple().CoupleId, view.CoupleData.CoupleId);
            // Sends six messages, m0 to m5. Each loop waits for its message to appear in the
            // cached list before sending the next.
            for (int i = 0; i < 6; i++)
            {
                view.OnAddMsgBtnClick();
                CoupleInputView input = Window<CoupleInputView>();
                UnityEngine.UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(input, "m_InputField"), "m" + i);
                input.OnConfirmBtnClick();
                string sent = "m" + i;
                Assert.True(RunUntil(() => MyCouple().CoupleMessageList.Exists(m => m.Msg == sent)));
            }
            // Both the first and the last message sent must appear on the board.
            Assert.True(RunUntil(() => Shows("]: m5") && Shows("]: m0")));

            Assert.Null(Window<CoupleMoreMsgView>());
            view.OnMoreMsgBtnClick();
            // Six sent messages plus the start-of-love entry make seven items. At five items per
            // page, page 1 holds 5 and page 2 holds 2, so the view shows 1/2 and then 2/2.
            Assert.True(RunUntil(() => Window<CoupleMoreMsgView>() != null && Shows("1/2")));
            Assert.Equal(5, UnityEngine.UnityHost.ActiveComponents<CoupleMoreMsgItem>().Count);
            Window<CoupleMoreMsgView>().OnNextBtnClick();
            Assert.True(RunUntil(() => Shows("2/2")));
            Assert.Equal(2, UnityEngine.UnityHost.ActiveComponents<CoupleMoreMsgItem>().Count);
            Window<CoupleMoreMsgView>().OnCloseBtnClick();
            // The partner asks for page 2 by protocol. The server's answer must match the client's
            // paging: two pages, two messages on this one, and the second being the StartLove
            // entry.
            partner.Send(new PlayerGetCoupleMessageInfoReq { pageIndex = 2, targetPlayerId = s_Me.RoleId });
            PlayerGetCoupleMessageInfoRsp page = partner.WaitFor<PlayerGetCoupleMessageInfoRsp>();
            Assert.Equal(2, page.totalPage);
            Assert.Equal(2, page.coupleMessage.Count);
            Assert.Equal((int)CoupleMsgType.StartLove, page.coupleMessage[1].MsgType);

            // Picks whichever of the two wish buttons carries the Couple_TAWishText label.
            // Clicking it must open a WishView holding wish data other than the local player's
            // own.
            UnityEngine.UI.Text wish = new[] { "m_LeftWishBtnText", "m_RightWishBtnText" }.Select(f => Field<UnityEngine.UI.Text>(view, f)).First(t => t.text == Tip("Couple_TAWishText"));
            view.OnWishBtnClick(wish.gameObject);
            Assert.True(RunUntil(() => CommonUI.Instance.WishView.gameObject.activeInHierarchy && Field<WishData>(CommonUI.Instance.WishView, "m_WishData") != WishLogic.wishLogic.OwnWishData));
            CommonUI.Instance.WishView.OnCloseBtn();

            // Three bless items are given, and Max then Confirm uses all three. BlessingValue
            // therefore reaches 3 and the asserted bag count drops to zero.
            GiveMe(ServerSetting.CoupleSetting.addBlessItemId, 3);
            view.OnBlessBtnClick();
            UseItemControl use = Window<UseItemControl>();
            use.OnMaxBtnClick();
            use.OnConfirmBtnClick();
            Assert.True(RunUntil(() => MyCouple().BlessingValue == 3 && ItemBagLogic.Instance.GetItemCount(5001) == 0));

            // Only one oath-change item is given. The first edit succeeds and uses it up, so the
            // second edit finds none and shows the buy prompt, which is declined.
            GiveMe(ServerSetting.CoupleSetting.changeOathItemId, 1);
            view.OnEditOathBtnClick();
            ModifyOathView oath = Window<ModifyOathView>();
            UnityEngine.UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(oath, "m_OathInput"), "forever");
            oath.OnClickConfirm();
            Assert.True(RunUntil(() => MyCouple().OathMsg == "forever" && ItemBagLogic.Instance.GetItemCount(5015) == 0));
            view.OnEditOathBtnClick();
            Assert.True(Shows(Tip("Item_NeedBuyItem", "Oath Card")));
            CommonUI.Instance.TipsBox.OnClickNo();
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        }
    }

    [Fact]
    public void DivorceNowTakesAYellowRoseAndEndsTheMarriageForBoth()
    {
        using (OtherPlayer partner = Couple())
        {
            // Sets the server record to Married directly instead of going through a wedding.
            // OpenCoupleBoard then refreshes the client, so MyCouple reports Married.
            Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId).State = (int)CoupleState.Married;
            CoupleInfoView view = OpenCoupleBoard();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            // Breaking up a married couple and confirming moves it to Divorcing and shows the
            // m_BreakUpBtn button.
            view.OnBreakUpBtnClick();
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Divorcing));
            Assert.True(RunUntil(() => Field<UnityEngine.UI.Button>(view, "m_BreakUpBtn").gameObject.activeSelf));
            // The first immediate divorce has no required item in the bag. The client puts good 34
            // in the shopping cart instead, so the cart is hidden and the item is given before
            // retrying.
            view.OnBreakUpNowBtnClick();
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            Assert.Contains(34, ShoppingCartData.Instance.GetCartGoodList().ConvertAll(g => g.GoodId));
            UIManager.HideUI(EWndID.UI_ShoppingCart);
            GiveMe(ServerSetting.CoupleSetting.breakUpMarryItemId, 1);
            view.OnBreakUpNowBtnClick();
            CommonUI.Instance.TipsBox.OnClickYes();
            // The retry ends the couple: the client's CoupleId drops to 0 and the given item is
            // used up.
            Assert.True(RunUntil(() => MyCouple().CoupleId == 0 && ItemBagLogic.Instance.GetItemCount(5014) == 0));
            // The partner is told with a BreakUpMarry message and its server role loses the couple
            // id. Its own immediate divorce therefore fails with Couple_NoCoupleInfo.
            Assert.Equal(CoupleMsgType.BreakUpMarry, (CoupleMsgType)partner.WaitFor<PlayerBreakUpCoupleNtf>().msgItem.MsgType);
            Assert.Equal(0UL, partner.Role.CoupleId);
            partner.Send(new PlayerBreakUpMarryNowReq());
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, partner.WaitFor<PlayerBreakUpMarryNowFailRsp>().errorCode);
            CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        }
    }

    [Fact]
    public void BreakUpEndsTheCoupleForBoth()
    {
        using (OtherPlayer partner = Couple())
        {
            // Breaking up an in-love couple here needs no item and no confirmation. The client
            // keeps a record in BrokeUp state with CoupleId 0.
            CoupleLogic.Instance.SendBreakUpReq();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.BrokeUp));
            Assert.Equal(0UL, MyCouple().CoupleId);
            Assert.Equal(CoupleMsgType.BreakUp, (CoupleMsgType)partner.WaitFor<PlayerBreakUpCoupleNtf>().msgItem.MsgType);
            Assert.Equal(0UL, partner.Role.CoupleId);
        }
    }

    [Fact]
    public void DivorceCountsDownAndOnlyItsOriginatorTakesItBack()
    {
        using (OtherPlayer partner = Couple())
        {
            // Keeps a reference to the server record, both to force Married and to check at the
            // end that it is back to Married.
            GameServer.CoupleRecord couple = Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId);
            couple.State = (int)CoupleState.Married;
            CoupleLogic.Instance.SendGetCoupleInfoReq(s_Me.RoleId, false);
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            CoupleLogic.Instance.SendDivorceReq();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Divorcing));
            // No time has passed yet, so the partner's notification carries the full countdown
            // constant.
            Assert.Equal(GameServer.CoupleModule.DivorceCountDown, partner.WaitFor<PlayerBreakUpMarryNtf>().breakUpMarryCountDown);
            // the couple's info, asked again a while later, gives the time left
            System.Threading.Thread.Sleep(1100);
            CoupleLogic.Instance.SendGetCoupleInfoReq(s_Me.RoleId, false);
            // A value strictly below the constant shows that the refreshed info reports the time
            // left rather than the full length.
            Assert.True(RunUntil(() => MyCouple().DivorceCountDown < GameServer.CoupleModule.DivorceCountDown));
            partner.Send(new PlayerGoBackBreakUpMarryReq());
            // The partner did not start this divorce, and its take-back request fails with
            // Couple_NoCoupleInfo. Only the local player's cancel restores Married and notifies
            // the partner.
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, partner.WaitFor<PlayerGoBackBreakUpMarryRsp>().errorCode);
            CoupleLogic.Instance.SendCancelDivorceReq();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            Assert.NotNull(partner.WaitFor<PlayerGoBackBreakUpMarryNtf>());
            Assert.Equal((int)CoupleState.Married, couple.State);
        }
    }

    [Fact]
    public void CoupleStatesDecideWhoMayDoWhat()
    {
        // other has the partner's sex, which is opposite to the local player's; rival and single
        // share the local player's sex. Only the partner and the local player are in a couple.
        using (OtherPlayer partner = Couple())
        using (OtherPlayer other = new OtherPlayer(partner.Role.Sex))
        using (OtherPlayer rival = new OtherPlayer(s_Me.Sex))
        using (OtherPlayer single = new OtherPlayer(s_Me.Sex))
        {
            // other applying to the coupled local player gets TargetNotSingle. The coupled partner
            // applying to other gets NotSingle.
            other.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId });
            Assert.Equal(ErrorID.Couple_TargetNotSingle, other.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Couple_NotSingle, partner.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            // rival has no love letter yet, so the first apply gets ItemNotEnough. Once one is
            // added the apply succeeds, and the item update shows its count at 0.
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.ItemNotEnough, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            rival.Role.Items.Add(new GridItem { ItemId = LoveLetter, Count = 1 });
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Success, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            Assert.Equal(0, rival.WaitFor<ItemUpdateNtf>().updateData[0].Count);
            // Applying again to the same target gets Couple_AlreadyApply.
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Couple_AlreadyApply, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            // other applying to the coupled partner gets TargetNotSingle. Sending a couple message
            // or answering an application that never formed gets Couple_NoCoupleInfo, because
            // other has no couple.
            other.Send(new PlayerApplyForCoupleReq { targetPlayerId = partner.Role.RoleId });
            Assert.Equal(ErrorID.Couple_TargetNotSingle, other.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            other.Send(new PlayerSendCoupleMessageInfoReq { message = "hi" });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, other.WaitFor<PlayerSendCoupleMessageInfoRsp>().errorCode);
            other.Send(new PlayerAnswerApplyForCoupleReq { applyPlayerId = partner.Role.RoleId, answerType = EAnswerType.Agree });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, other.WaitFor<PlayerAnswerApplyForCoupleRsp>().errorCode);
            // Once the couple is married, a plain break-up is refused with Couple_AlreadyMarried.
            Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId).State = (int)CoupleState.Married;
            partner.Send(new PlayerBreakUpCoupleReq());
            Assert.Equal(ErrorID.Couple_AlreadyMarried, partner.WaitFor<PlayerBreakUpCoupleRsp>().errorCode);
            // rival and single share a sex, so this fails as Couple_SameSex. It is reported even
            // though rival's love letter is already used up.
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = single.Role.RoleId });
            Assert.Equal(ErrorID.Couple_SameSex, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
        }
    }

    [Fact]
    public void CoupleDateInvitedAcceptedThenClothesPicked()
    {
        using (OtherPlayer partner = Couple())
        {
            // date is the client's live date object, and its Status changes as notifications
            // arrive, so the waits below read it directly.
            CoupleDateData date = ActivityLogic.Instance.GetActivityData().CoupleDateData;
            RightTopUI rightTop = Field<RightTopUI>(Window<WorldUIControl>(), "m_TopRightUI");
            CoupleDateMenuBtn button = Field<CoupleDateMenuBtn>(rightTop, "m_CoupleDateBtn");
            // the date's times came at login: the button counts down to its end before any invitation
            Assert.True(RunUntil(() => button.State == ECoupleDateMenuBtnState.Opening && Field<UnityEngine.UI.Text>(button, "m_Text").text != "00:00:00"));
            // The partner invites by protocol. The client should switch to BeInvited and hold the
            // invitation text.
            partner.Send(new PlayerInviteDateReq { loverId = s_Me.RoleId, word = "dinner?" });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerInviteDateRsp>().code);
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusBeInvited && date.InviteWord == "dinner?"));
            rightTop.OnClickCoupleDateBtn();
            Assert.True(RunUntil(() => Window<CoupleDateControl>() != null && Window<InviteView>() != null));
            Window<InviteView>().OnAcceptBtn();
            // Accepting moves the date to Accepted and opens cloth selection, and the partner is
            // notified with the Accepted status.
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusAccepted && Window<SelectClothView>() != null));
            Assert.NotNull(partner.WaitFor<CoupleDateActivityStatusNtf>(n => n.status == EDateStatus.DateStatusAccepted));
            // Selects the entry keyed 2 in the view's item dictionary. Confirming stores
            // SelectClothesId 2 and opens the dance lobby.
            Field<Dictionary<int, SelectClothItem>>(Window<SelectClothView>(), "m_Items")[2].OnClickSelectBtn();
            Window<SelectClothView>().OnClickSelectClothBtn();
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusDressUp && date.SelectClothesId == 2 && Window<DanceLobbyControl>() != null));
            partner.Send(new PlayerAcceptInvitationReq());
            // The partner sent the invitation rather than receiving one, so its accept request
            // fails with CoupleDateMyStatusError.
            Assert.Equal(ErrorID.CoupleDateMyStatusError, partner.WaitFor<PlayerAcceptInvitationRsp>().code);
        }
    }

    [Fact]
    public void ApplyToMarryWithAnOathAndTheLoverAgrees()
    {
        using (OtherPlayer partner = Couple())
        {
            // Creates a WeddingRoomControl outside any opened window, used only to send the oath.
            // Its object is destroyed at the end of the test.
            WeddingRoomControl room = UnityEngine.UnityHost.NewPlaceholder("Room").GetComponent<WeddingRoomControl>();
            UnityEngine.UI.InputField oath = Field<UnityEngine.UI.InputField>(room, "m_InputOath");
            UnityEngine.UnityHost.SetInputText(oath, "always");
            room.OnSendOath();
            PlayerApplyForMarryNtf ntf = partner.WaitFor<PlayerApplyForMarryNtf>();
            Assert.Equal("always", ntf.ntf.oath);
            Assert.Equal(s_Me.RoleId, ntf.ntf.applyPlayerId);
            // The answer is a PlayerAnswerApplyForCoupleReq wrapped inside the marry answer; Agree
            // makes the couple Married.
            partner.Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = s_Me.RoleId, answerType = EAnswerType.Agree } });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerAnswerApplyForMarryRsp>().errorCode);
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            // A second answer, with no answer type set, finds no pending application and fails
            // with Couple_NoCoupleInfo. A fresh marry application then fails with
            // Couple_AlreadyMarried.
            partner.Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = s_Me.RoleId } });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, partner.WaitFor<PlayerAnswerApplyForMarryRsp>().errorCode);
            partner.Send(new PlayerApplyForMarryReq { oath = "again" });
            Assert.Equal(ErrorID.Couple_AlreadyMarried, partner.WaitFor<PlayerApplyForMarryRsp>().rsp.errorCode);
            UnityEngine.Object.Destroy(room.gameObject);
        }
    }
}
