using System.Linq;
using GameServer;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The wedding hall and rooms as players go through them: the list, create, join (with a password, the
/// couple's own room), the room's guests, status, password and kick, proposing, fireworks and the ceremony.
[Collection("Game")]
public class WeddingJobTests
{
    private static WeddingModule Weddings
    {
        get { return WeddingModule.Of(GameHarness.Server); }
    }

    private static WeddingHallControl OpenHall()
    {
        Weddings.Rooms.Clear();
        UnityHost.ActiveComponents<WorldScene>()[0].gameObject.SendMessage("OnEnterWeddingHall");
        Assert.True(RunUntil(() => Window<WeddingHallControl>() != null));
        return Window<WeddingHallControl>();
    }

    private static void CreateRoom(WeddingHallControl hall, string password)
    {
        hall.OnCreateWeddingRoom();
        WeddingRoomCreateControl create = Field<WeddingRoomCreateControl>(hall, "m_WeddingRoomCreateControl");
        UnityHost.SetInputText(Field<InputField>(create, "m_RoomPassWord"), password);
        create.OnCreateWeddingRoom();
    }

    private static WeddingRoomControl EnterMyRoom(WeddingHallControl hall)
    {
        hall.OnEnterMyWeddingRoom();
        Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
        return Window<WeddingRoomControl>();
    }

    /// Back to the hall as the room's quit button does (so that no later logout finds the player in a room).
    private static void QuitToHall()
    {
        Window<WeddingRoomControl>().OnQuitToWeddingHall();
        Assert.True(RunUntil(() => Window<WeddingHallControl>() != null, 900));
    }

    [Fact]
    public void CreateAWeddingRoomSeeItListedAndEnterIt()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, "12");
            Assert.True(RunUntil(() => Shows("start your ceremony")));
            WeddingRoom room = Weddings.Rooms.Single();
            Assert.Equal("12", room.Password);
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1));
            Assert.True(Shows(partner.Role.Name));
            EnterMyRoom(hall);
            EWeddingScenePlayerStatus mine = CoupleJobTests.s_Me.Sex == ESex.Male ? EWeddingScenePlayerStatus.Groom : EWeddingScenePlayerStatus.Bride;
            Assert.Equal(mine, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(room.Index, WeddingRoomLogic.Instance.m_WeddingRoomID);
            Assert.True(WeddingRoomLogic.Instance.m_HasPassword);
            QuitToHall();
            Assert.Empty(room.Members);
        }
    }

    private static ClientSession SessionOf(ulong roleId)
    {
        return GameHarness.Server.Sessions().First(s => s.Role != null && s.Role.RoleId == roleId);
    }

    /// Two other players become a couple; the groom creates a wedding room and goes in.
    private static OtherPlayer[] OtherCouple(string password)
    {
        OtherPlayer groom = new OtherPlayer(ESex.Male), bride = new OtherPlayer(ESex.Female);
        groom.Send(new PlayerApplyForCoupleReq { targetPlayerId = bride.Role.RoleId });
        bride.WaitFor<PlayerApplyForCoupleNtf>();
        bride.Send(new PlayerAnswerApplyForCoupleReq { applyPlayerId = groom.Role.RoleId, answerType = EAnswerType.Agree });
        Assert.Equal(ErrorID.Success, bride.WaitFor<PlayerAnswerApplyForCoupleRsp>().errorCode);
        groom.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church", password = password });
        Assert.Equal(ErrorID.Success, groom.WaitFor<PlayerCreateSceneRsp>().errorCode);
        groom.Send(new PlayerJoinMyWeddingSceneReq());
        Assert.Equal((int)EWeddingScenePlayerStatus.Groom, groom.WaitFor<PlayerJoinSceneRsp>().status);
        return new[] { groom, bride };
    }

    /// Another player goes into the hall and then into the room by its number.
    private static OtherPlayer Guest(WeddingRoom room, ESex sex)
    {
        OtherPlayer guest = new OtherPlayer(sex);
        guest.Send(new PlayerJoinSceneReq { sceneType = (int)ESceneTypeDef.WeddingLobby });
        guest.WaitFor<PlayerJoinSceneRsp>();
        guest.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        guest.WaitFor<PlayerJoinSceneRsp>(r => r.sceneType == (int)ESceneTypeDef.WeddingScene);
        return guest;
    }

    [Fact]
    public void JoinARoomWithItsPasswordAsAGuest()
    {
        EnterWorld();
        WeddingHallControl hall = OpenHall();
        OtherPlayer[] couple = OtherCouple("12");
        try
        {
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1));
            Assert.True(Shows(couple[1].Role.Name));
            PasswordUIControl password = Field<PasswordUIControl>(hall, "m_PasswordUIControl");
            UnityHost.ActiveComponents<WeddingRoomItem>()[0].OnClickEnterRoom();
            Assert.True(RunUntil(() => password.gameObject.activeSelf));
            UnityHost.SetInputText(Field<InputField>(password, "m_InputPassword"), "99");
            password.OnJoinWeddingRoomWithPW();
            Assert.True(RunUntil(() => Shows(SystemTips.GetTipsContent("PasswordIsNotRight"))));
            CommonUI.Instance.TipsBox.OnClickOK();
            UnityHost.ActiveComponents<WeddingRoomItem>()[0].OnClickEnterRoom();
            Assert.True(RunUntil(() => password.gameObject.activeSelf));
            UnityHost.SetInputText(Field<InputField>(password, "m_InputPassword"), "12");
            password.OnJoinWeddingRoomWithPW();
            Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
            Assert.Equal(EWeddingScenePlayerStatus.Guest, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(couple[0].Role.RoleId, WeddingRoomLogic.Instance.m_GroomId);
            Assert.NotNull(WeddingRoomLogic.Instance.GetPlayerById(couple[0].Role.RoleId));
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, couple[0].WaitFor<PlayerJoinSceneNtf>().playerInfo.playerId);
            QuitToHall();
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, couple[0].WaitFor<PlayerLeaveSceneNtf>().leavePlayerId);
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }

    [Fact]
    public void TheCoupleSetAGuestsStatusThePasswordAndKickAGuest()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, string.Empty);
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            WeddingRoomControl roomView = EnterMyRoom(hall);
            WeddingRoom room = Weddings.Rooms.Single();
            using (OtherPlayer guest = Guest(room, ESex.Female))
            {
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId) != null));
                roomView.OnShowGuestList();
                WeddingGuestItem item = UnityHost.ActiveComponents<WeddingGuestItem>().Single(i => i.PlayerInfo.m_RoleId == guest.Role.RoleId);
                Assert.True(Shows(SystemTips.GetTipsContent("Wedding_Guest")));
                item.OnShowStustsList();
                Assert.True(RunUntil(() => UnityHost.ActiveComponents<GuestStatusItem>().Count == 3));
                UnityHost.ActiveComponents<GuestStatusItem>().Single(i => Field<EWeddingScenePlayerStatus>(i, "m_GuestStatus") == EWeddingScenePlayerStatus.Bridesmaid).OnClickChangeStatus();
                Assert.Equal((int)EWeddingScenePlayerStatus.Bridesmaid, guest.WaitFor<PlayerChangeStatusNtf>().status);
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId).m_PlayerStatus == EWeddingScenePlayerStatus.Bridesmaid));

                roomView.OnShowPasswordControl();
                UnityHost.SetInputText(Field<InputField>(roomView, "m_InputPassword"), "34");
                roomView.OnReqModeifyPassword();
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.m_WeddingRoomPassword == "34" && WeddingRoomLogic.Instance.m_HasPassword));
                Assert.Equal("34", room.Password);

                item.KickWaitRoom();
                Assert.NotNull(guest.WaitFor<PlayerIsKickedInSceneNtf>());
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId) == null));
                Assert.Null(room.Find(guest.Role.RoleId));
                QuitToHall();
            }
        }
    }
}
