/*
 * Plays the wait room against the test server with one helper player on the other side. The host
 * tests start from HostWithOther and drive the room window's seat, state, team and modify
 * handlers. They check each change through the helper's notification, the client's wait room logic
 * and the server's room data. The guest test swaps the sides, with the helper creating the room.
 */
using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using Xunit;
using static GameHarness;

/// The wait room with a second player: seats closed, opened and a kick; ready, hurry, teams and start.
[Collection("Game")]
public class WaitRoomJobTests
{
    /// <summary>
    /// The main player creates a room named Seats from the lobby, and a new helper joins it by
    /// index. The helper's entry in the join answer sits at position 1, and the method returns once
    /// the client counts two dancers. The caller owns the helper and must dispose it.
    /// </summary>
    internal static RoomData HostWithOther(out OtherPlayer other)
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Seats");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        other = new OtherPlayer();
        other.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        Assert.Equal(1, ((DanceScenePlayerDetailInfo)other.WaitFor<PlayerJoinSceneRsp>().sceneInfo.listPlayerInfo[1]).position);
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer).Count == 2));
        return room;
    }

    [Fact]
    public void HostClosesAndOpensASeatAndKicksADancer()
    {
        OtherPlayer other;
        RoomData room = HostWithOther(out other);
        WaitRoomControl control = Window<WaitRoomControl>();
        control.OnShowDancerSeatWnd();
        WaitRoomSeatItem[] holes = Field<WaitRoomSeatItem[]>(Field<WaitRoomSeatWnd>(control, "m_WaitRoomSeatWnd"), "m_HoleList");
        // Clicking the empty hole 2 closes that seat, and clicking it again opens it. The helper
        // is told of each change, and the server's Closed flag follows.
        holes[2].OnClickSeatHole();
        Assert.Equal(2, other.WaitFor<CloseDancePositionNtf>().pos);
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(2) == EPositionState.Closed));
        Assert.True(room.Closed[2]);
        holes[2].OnClickSeatHole();
        Assert.Equal(2, other.WaitFor<OpenDancePositionNtf>().pos);
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(2) == EPositionState.None));

        // A click on hole 0 leaves that seat open; ten frames pass first, so a late close would
        // have shown.
        holes[0].OnClickSeatHole();
        RunFrames(10);
        Assert.False(room.Closed[0]);
        // Hole 1 holds the helper, so the click opens the kick window instead. OK kicks the helper
        // with leave type KickRole, leaving one dancer and one room member.
        holes[1].OnClickSeatHole();
        KickPlayerWnd kick = Field<KickPlayerWnd>(control, "m_KickPlayerWnd");
        Assert.True(kick.gameObject.activeSelf);
        kick.OnClickOk();
        Assert.Equal(other.Role.RoleId, other.WaitFor<PlayerIsKickedInSceneNtf>().kickedPlayerId);
        Assert.Equal((int)ESceneLeaveType.KickRole, other.WaitFor<PlayerLeaveSceneNtf>().leaveSceneType);
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer).Count == 1));
        Assert.Single(room.Members);
        other.Dispose();
    }

    [Fact]
    public void HurryReadyTeamsThenStart()
    {
        OtherPlayer other;
        RoomData room = HostWithOther(out other);
        WaitRoomControl control = Window<WaitRoomControl>();
        // The field is looked up by its name string, spelled m_StateBtnManger as it stands.
        StateBtnManager state = Field<StateBtnManager>(control, "m_StateBtnManger");
        // While the guest is not ready, the host's state button hurries it.
        state.OnStateButton();
        other.WaitFor<HastenToReadyNtf>();
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.Ready });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerById(other.Role.RoleId).PlayerInfo.state == (int)EDanceScenePlayerState.Ready));

        Assert.Null(Window<TeamBtnsView>());
        Assert.Null(Window<WaitRoomPlayerInfoView>());
        // The team button opens the team view; choosing team 1 closes it and puts one player in
        // Team1.
        control.OnClickTeamBtn();
        Window<TeamBtnsView>().OnTeamBtnClick(1);
        Assert.Null(Window<TeamBtnsView>());
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.TeamDic[TeamId.Team1].Count == 1));
        // Start is refused with a message while the guest is in no team. Once the guest joins
        // Team2, the client reports the teams ready.
        state.OnStateButton();
        Assert.True(RunUntil(() => Shows("Unable to start game because the team composition does not fulfill requirements")));
        other.Send(new TeamOperationReq { roleId = other.Role.RoleId, opCode = TeamOpCode.JoinTeam2, teamId = TeamId.Team2 });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.TeamDic[TeamId.Team2].Count == 1 && WaitRoomLogic.waitRoomlogic.IsTeamReady));

        // The state button now starts the game: the guest is sent the room's music id, and the
        // server room turns to Preparing. The host's state later reaches ToStart.
        state.OnStateButton();
        PrepareStartNtf start = other.WaitFor<PrepareStartNtf>();
        Assert.Equal(room.Info.musicId, start.musicId);
        Assert.Equal(EDanceSceneState.Preparing, room.State);
        Assert.True(RunUntil(() => room.Host.State == EDanceScenePlayerState.ToStart, 600));
        other.Dispose();
    }

    [Fact]
    public void HostRenamesTheRoomAndSetsAPassword()
    {
        OtherPlayer other;
        RoomData room = HostWithOther(out other);
        WaitRoomControl control = Window<WaitRoomControl>();
        control.OnShowModifyRoomWnd();
        ModifyRoomInfoWnd modify = Field<ModifyRoomInfoWnd>(control, "m_ModifyRoomInfoWnd");
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(modify, "m_RoomName"), "Renamed");
        // 12ab is refused with ScenePwdInvalid while 5678 passes, and the helper then receives the
        // new password. The name and password change both on the server and on the client.
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(modify, "m_RoomPassWord"), "12ab");
        modify.OnAffirmChange();
        Assert.True(RunUntil(() => Shows(Tip("ScenePwdInvalid"))));
        UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(modify, "m_RoomPassWord"), "5678");
        modify.OnAffirmChange();
        Assert.Equal("5678", other.WaitFor<PlayerChangeSceneBriefInfoNtf>().req.newPwd);
        Assert.Equal("Renamed", room.Name);
        Assert.Equal("5678", room.Password);
        Assert.True(RunUntil(() => Shows("Renamed") && WaitRoomLogic.waitRoomlogic.PassWord == "5678"));
        other.Dispose();
    }

    /// A guest readies and un-readies with the state button; in the bag it is equipping, and the host's hurry
    /// tells it so; back from the bag it waits (the room window's show forgets that it was ready).
    [Fact]
    public void GuestReadiesEquipsInTheBagAndIsHurried()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        OtherPlayer host = new OtherPlayer();
        // The helper creates the room, and the answer to its create request is a join response.
        host.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Ready" });
        host.WaitFor<PlayerJoinSceneRsp>();
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        // The main player joins by typing the room's index into the lobby's room number field.
        UnityEngine.UI.InputField number = Field<UnityEngine.UI.InputField>(lobby, "m_RoomNo");
        UnityHost.SetInputText(number, room.Index.ToString());
        lobby.OnClickJoinByRoomNo();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        WaitRoomControl control = Window<WaitRoomControl>();
        StateBtnManager state = Field<StateBtnManager>(control, "m_StateBtnManger");
        // The state button toggles between Ready and Wait: Ready, then Wait, then Ready again. The
        // first Ready is checked on both the server and the client.
        state.OnStateButton();
        Assert.True(RunUntil(() => room.Find(me).State == EDanceScenePlayerState.Ready && WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Ready));
        state.OnStateButton();
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Wait));
        state.OnStateButton();
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Ready));

        // Opening the bag puts the guest in Equip on the server. The host's hurry then shows the
        // WaitRoom_Equip tip.
        CommonUI.Instance.MenuBar.OnBagBtnClick();
        Assert.True(RunUntil(() => room.Find(me).State == EDanceScenePlayerState.Equip, 600));
        host.Send(new HastenToReadyReq());
        Assert.True(RunUntil(() => Shows(Tip("WaitRoom_Equip"))));
        Window<ItemBagControl>().OnCloseBtnClick();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && room.Find(me).State == EDanceScenePlayerState.Wait, 600));
        host.Dispose();
    }
}
