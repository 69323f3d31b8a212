using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class CoupleJobTests
{
    private static GameServer.RoleData s_Me;

    private static Partner EnterWithPartner()
    {
        string name = EnterWorld();
        s_Me = Server.Data.FindRoleByName(name);
        return new Partner(s_Me.Sex == ESex.Male ? ESex.Female : ESex.Male);
    }

    private static CoupleData MyCouple()
    {
        return CoupleLogic.Instance.MyCoupleData.GetCoupleData();
    }

    private static Partner Couple()
    {
        Partner partner = EnterWithPartner();
        partner.Send(new PlayerApplyForCoupleReq { targetPlayerId = s_Me.RoleId, applyMsg = "be mine" });
        Assert.True(RunUntil(() => CommonUI.Instance.ExpressLoveControl.IsShowing()));
        CommonUI.Instance.ExpressLoveControl.OnAgreeBtnClick();
        Assert.True(RunUntil(() => MyCouple() != null && MyCouple().CoupleId != 0));
        return partner;
    }

    [Fact]
    public void ExpressLoveShownAndAgreedMakesACouple()
    {
        using (Partner partner = EnterWithPartner())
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
        using (Partner partner = EnterWithPartner())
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
        using (Partner partner = Couple())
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
        using (Partner partner = Couple())
        {
            CoupleLogic.Instance.SendBreakUpReq();
            Assert.True(RunUntil(() => MyCouple().CoupleState == CoupleState.BrokeUp));
            Assert.Equal(0UL, MyCouple().CoupleId);
            Assert.Equal(CoupleMsgType.BreakUp, (CoupleMsgType)partner.WaitFor<PlayerBreakUpCoupleNtf>().msgItem.MsgType);
            Assert.Equal(0UL, partner.Role.CoupleId);
        }
    }
}
