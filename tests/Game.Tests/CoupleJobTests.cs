using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class CoupleJobTests
{
    internal static GameServer.RoleData s_Me;
    private const int Flower = 5001;

    private static OtherPlayer EnterWithPartner()
    {
        string name = EnterWorld();
        s_Me = Server.Data.FindRoleByName(name);
        OtherPlayer partner = new OtherPlayer(s_Me.Sex == ESex.Male ? ESex.Female : ESex.Male);
        partner.Role.Items.Add(new GridItem { ItemId = Flower, Count = 1 });
        return partner;
    }

    private static CoupleData MyCouple()
    {
        return CoupleLogic.Instance.MyCoupleData.GetCoupleData();
    }

    internal static OtherPlayer Couple()
    {
        OtherPlayer partner = EnterWithPartner();
        partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId, applyMsg = "be mine" });
        Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing()));
        CommonUI.Instance.ExpressLoveControl.OnAgreeBtnClick();
        Assert.True(RunUntil(() => MyCouple() != null && MyCouple().CoupleId != 0));
        Assert.NotNull(partner.WaitFor<PlayerApplyForCoupleRsp>());
        return partner;
    }

    [Fact]
    public void ExpressLoveShownAndAgreedMakesACouple()
    {
        using (OtherPlayer partner = EnterWithPartner())
        {
            partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId, applyMsg = "be mine" });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing()));
            Assert.True(Shows("From: " + partner.Role.Name));
            CommonUI.Instance.ExpressLoveControl.OnAgreeBtnClick();
            Assert.True(RunUntil(() => MyCouple() != null && MyCouple().CoupleId != 0));
            Assert.Equal(CoupleState.InLove, MyCouple().CoupleState);
            Assert.True(CoupleLogic.Instance.IsMyLover(partner.Role.RoleId));
            Assert.NotNull(partner.WaitFor<PlayerUpdateCoupleInfoNtf>());
            Assert.Equal(s_Me.CoupleId, partner.Role.CoupleId);
        }
    }

    [Fact]
    public void RefusedLoveTellsTheApplicantAndMakesNoCouple()
    {
        using (OtherPlayer partner = EnterWithPartner())
        {
            partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId, applyMsg = "be mine" });
            Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing()));
            CommonUI.Instance.ExpressLoveControl.OnRefuseBtnClick();
            Assert.NotNull(partner.WaitFor<PlayerApplyForCoupleRsp>(r => r.errorCode == ErrorID.Couple_TargetRefuse));
            Assert.Equal(0UL, s_Me.CoupleId);
        }
    }

    [Fact]
    public void CoupleBoardShowsInfoMessagesInPagesBlessAndOath()
    {
        using (OtherPlayer partner = Couple())
        {
            CoupleData shown = null;
            Callback<CoupleData> onInfo = d => shown = d;
            EventManager.AddL2UEventListener<CoupleData>(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, onInfo);
            for (int i = 0; i < 6; i++)
            {
                ClientNet.SendMessage(new PlayerSendCoupleMessageInfoReq { message = "m" + i });
            }
            Assert.True(RunUntil(() => MyCouple().CoupleMessageList.Exists(m => m.Msg == "m5")));
            CoupleLogic.Instance.SendGetCoupleInfoReq(partner.Role.RoleId, false);
            Assert.True(RunUntil(() => shown != null));
            EventManager.RemoveL2UEventListener<CoupleData>(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, onInfo);
            Assert.Equal(MyCouple().CoupleId, shown.CoupleId);
            Assert.Equal(CoupleModulePage, shown.CoupleMessageList.Count);

            // the client's page view stops in PageScrollRect on a placeholder; the partner reads the page
            partner.Send(new PlayerGetCoupleMessageInfoReq { pageIndex = 2, targetPlayerId = s_Me.RoleId });
            PlayerGetCoupleMessageInfoRsp page = partner.WaitFor<PlayerGetCoupleMessageInfoRsp>();
            Assert.Equal(2, page.totalPage);
            Assert.Equal(2, page.coupleMessage.Count);
            Assert.Equal((int)CoupleMsgType.StartLove, page.coupleMessage[1].MsgType);

            ClientNet.SendMessage(new PlayerBlessForCoupleReq { coupleId = MyCouple().CoupleId, itemCount = 3 });
            Assert.True(RunUntil(() => MyCouple().BlessingValue == 3));
            CoupleLogic.Instance.SendPlayerChangeOathReq("forever");
            Assert.True(RunUntil(() => MyCouple().OathMsg == "forever"));
        }
    }

    private const int CoupleModulePage = GameServer.CoupleModule.PageSize;

    [Fact]
    public void BreakUpEndsTheCoupleForBoth()
    {
        using (OtherPlayer partner = Couple())
        {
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
            GameServer.CoupleRecord couple = Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId);
            couple.State = (int)CoupleState.Married;
            CoupleLogic.Instance.SendGetCoupleInfoReq(s_Me.RoleId, false);
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            CoupleLogic.Instance.SendDivorceReq();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Divorcing));
            Assert.Equal(GameServer.CoupleModule.DivorceCountDown, partner.WaitFor<PlayerBreakUpMarryNtf>().breakUpMarryCountDown);
            partner.Send(new PlayerGoBackBreakUpMarryReq());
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
        using (OtherPlayer partner = Couple())
        using (OtherPlayer other = new OtherPlayer(partner.Role.Sex))
        using (OtherPlayer rival = new OtherPlayer(s_Me.Sex))
        using (OtherPlayer single = new OtherPlayer(s_Me.Sex))
        {
            other.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId });
            Assert.Equal(ErrorID.Couple_TargetNotSingle, other.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Couple_NotSingle, partner.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.ItemNotEnough, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            rival.Role.Items.Add(new GridItem { ItemId = Flower, Count = 1 });
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Success, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            Assert.Equal(0, rival.WaitFor<ItemUpdateNtf>().updateData[0].Count);
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.Couple_AlreadyApply, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            other.Send(new PlayerApplyForCoupleReq { targetPlayerId = partner.Role.RoleId });
            Assert.Equal(ErrorID.Couple_TargetNotSingle, other.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
            other.Send(new PlayerSendCoupleMessageInfoReq { message = "hi" });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, other.WaitFor<PlayerSendCoupleMessageInfoRsp>().errorCode);
            other.Send(new PlayerAnswerApplyForCoupleReq { applyPlayerId = partner.Role.RoleId, answerType = EAnswerType.Agree });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, other.WaitFor<PlayerAnswerApplyForCoupleRsp>().errorCode);
            Server.Data.Couples.Find(c => c.Id == s_Me.CoupleId).State = (int)CoupleState.Married;
            partner.Send(new PlayerBreakUpCoupleReq());
            Assert.Equal(ErrorID.Couple_AlreadyMarried, partner.WaitFor<PlayerBreakUpCoupleRsp>().errorCode);
            rival.Send(new PlayerApplyForCoupleReq { targetPlayerId = single.Role.RoleId });
            Assert.Equal(ErrorID.Couple_SameSex, rival.WaitFor<PlayerApplyForCoupleRsp>().errorCode);
        }
    }

    [Fact]
    public void CoupleDateInvitedAcceptedThenClothesPicked()
    {
        using (OtherPlayer partner = Couple())
        {
            CoupleDateData date = ActivityLogic.Instance.GetActivityData().CoupleDateData;
            partner.Send(new PlayerInviteDateReq { loverId = s_Me.RoleId, word = "dinner?" });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerInviteDateRsp>().code);
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusBeInvited && date.InviteWord == "dinner?"));
            UnityEngine.GameObject view = new UnityEngine.GameObject("Date");
            view.AddComponent<InviteView>().OnAcceptBtn();
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusAccepted));
            Assert.NotNull(partner.WaitFor<CoupleDateActivityStatusNtf>(n => n.status == EDateStatus.DateStatusAccepted));
            SelectClothView clothes = view.AddComponent<SelectClothView>();
            clothes.GetType().GetField("m_CurSelectClothId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(clothes, 2);
            clothes.OnClickSelectClothBtn();
            Assert.True(RunUntil(() => date.Status == EDateStatus.DateStatusDressUp && date.SelectClothesId == 2));
            partner.Send(new PlayerAcceptInvitationReq());
            Assert.Equal(ErrorID.CoupleDateMyStatusError, partner.WaitFor<PlayerAcceptInvitationRsp>().code);
            UnityEngine.Object.Destroy(view);
        }
    }

    [Fact]
    public void ApplyToMarryWithAnOathAndTheLoverAgrees()
    {
        using (OtherPlayer partner = Couple())
        {
            WeddingRoomControl room = UnityEngine.UnityHost.NewPlaceholder("Room").GetComponent<WeddingRoomControl>();
            UnityEngine.UI.InputField oath = Field<UnityEngine.UI.InputField>(room, "m_InputOath");
            UnityEngine.UnityHost.SetInputText(oath, "always");
            room.OnSendOath();
            PlayerApplyForMarryNtf ntf = partner.WaitFor<PlayerApplyForMarryNtf>();
            Assert.Equal("always", ntf.ntf.oath);
            Assert.Equal(s_Me.RoleId, ntf.ntf.applyPlayerId);
            partner.Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = s_Me.RoleId, answerType = EAnswerType.Agree } });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerAnswerApplyForMarryRsp>().errorCode);
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.Married));
            partner.Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = s_Me.RoleId } });
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, partner.WaitFor<PlayerAnswerApplyForMarryRsp>().errorCode);
            partner.Send(new PlayerApplyForMarryReq { oath = "again" });
            Assert.Equal(ErrorID.Couple_AlreadyMarried, partner.WaitFor<PlayerApplyForMarryRsp>().rsp.errorCode);
            UnityEngine.Object.Destroy(room.gameObject);
        }
    }
}
