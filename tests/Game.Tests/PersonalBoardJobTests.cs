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
        CommonUI.Instance.PersonalBoard.OnCloseBtnClick();
        RunFrames(2);
        ClientNet.SendMessage(new GetPlayerAttrReq { playerId = playerId });
        Assert.True(RunUntil(() => Window<PersonalInfoView>() != null && Window<PersonalInfoView>().AttrData != null && Window<PersonalInfoView>().AttrData.RoleId == playerId));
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
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, other.WaitFor<BeApplyAddFriendNtf>().applyInfo.id);
        }
    }

    [Fact]
    public void SignatureIsKeptAndShownToOthers()
    {
        EnterWorld();
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        PersonalInfoView view = OpenBoard(myId);
        UnityHost.SetInputText(Field<InputField>(view, "m_SignatureText"), "dance all night");
        view.OnSignatureEndEdit();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.Sign == "dance all night"));
        using (OtherPlayer other = new OtherPlayer())
        {
            other.Send(new GetPlayerAttrReq { playerId = myId, useType = 1 });
            GetPlayerAttrRsp rsp = other.WaitFor<GetPlayerAttrRsp>();
            rsp.ntf.Decode();
            Assert.Equal("dance all night", rsp.ntf.AttrsDict["Sign"]);
        }
    }

    [Fact]
    public void RenameToATakenNameIsRefused()
    {
        string name = EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            ClientNet.SendMessage(new PlayerChangeAttrReq { dictAttrs = new Dictionary<string, string> { { "Name", other.Role.Name } } });
            RunFrames(20);
            Assert.Equal(name, GamePlayer.MainPlayer.PlayerAttr.AttrData.Name);
            ClientNet.SendMessage(new PlayerChangeAttrReq { dictAttrs = new Dictionary<string, string> { { "Name", name + "x" } } });
            Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.Name == name + "x"));
            Assert.NotNull(Server.Data.FindRoleByName(name + "x"));
        }
    }
}
