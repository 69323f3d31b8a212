using System.Collections.Generic;
using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The dance lobby and rooms as a player goes through them: the list, create, join, password, leave.
[Collection("Game")]
public class RoomJobTests
{
    internal static RoomModule Rooms
    {
        get { return RoomModule.Of(GameHarness.Server); }
    }

    internal static DanceLobbyControl EnterLobby()
    {
        EnterWorld();
        // Clears any rooms left by earlier tests on the shared server, so counts and pages start
        // from zero.
        Rooms.Rooms.Clear();
        // Enters the lobby by sending OnEnterGameHall to the world scene object.
        UnityHost.ActiveComponents<WorldScene>()[0].gameObject.SendMessage("OnEnterGameHall");
        Assert.True(RunUntil(() => Window<DanceLobbyControl>() != null, 600));
        return Window<DanceLobbyControl>();
    }

    internal static void CreateRoom(DanceLobbyControl lobby, string name, string password = "")
    {
        lobby.OnClickCreateRoom();
        CreateRoomUI create = Field<CreateRoomUI>(lobby, "m_CreateRoomUI");
        UnityHost.SetInputText(Field<InputField>(create, "m_RoomNameInput"), name);
        UnityHost.SetInputText(Field<InputField>(create, "m_PasswordInput"), password);
        create.OnOKClick();
    }

    private static List<string> ListedRooms()
    {
        return UnityHost.ActiveComponents<DanceRoomItem>().Select(i => Field<Text>(i, "m_RoomNameTxt").text).ToList();
    }

    [Fact]
    public void CreateARoomThenLeaveBackToTheLobby()
    {
        DanceLobbyControl lobby = EnterLobby();
        CreateRoom(lobby, "Room A", "42");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        Assert.True(Shows("Room A"));
        RoomData room = Rooms.Rooms.Single();
        Assert.Equal("42", room.Password);
        Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, room.Host.RoleId);
        // the star dance bar counts down the hours to the star dance's end
        System.DateTime end = ActivityLogic.Instance.GetActivityData().StarDanceData.EndTime;
        // Hours are cut down to a whole number by the int cast and then followed by the localized
        // hour word. For example, 5.7 hours left shows 5.
        Assert.True(RunUntil(() => Field<Text>(Window<StarDanceBar>(), "m_CloseTimeText").text == (int)(end - ServerTime.Instance.CurServerTime).TotalHours + Tip("All_Hour")));
        Window<WaitRoomControl>().OnShowModifyRoomWnd();
        Assert.Equal("42", Field<InputField>(Field<ModifyRoomInfoWnd>(Window<WaitRoomControl>(), "m_ModifyRoomInfoWnd"), "m_RoomPassWord").text);

        Window<WaitRoomControl>().OnLeaveWaitRoom();
        Assert.True(RunUntil(() => Window<DanceLobbyControl>() != null, 600));
        Assert.Empty(Rooms.Rooms);
        Assert.True(RunUntil(() => BgMusic() == "world"));
    }

    [Fact]
    public void CreateRefusesALongNameAndALetterPassword()
    {
        DanceLobbyControl lobby = EnterLobby();
        // Each of the three tries is refused: a 17-character name, a password with a letter, and a
        // 7-digit password. The last one leaves the length tip on screen.
        CreateRoom(lobby, new string('n', 17));
        CreateRoom(lobby, "Room B", "12a");
        CreateRoom(lobby, "Room B", "1234567");
        RunFrames(20);
        Assert.Empty(Rooms.Rooms);
        Assert.True(Shows("Password length cannot exceed 6 characters"));
    }

    [Fact]
    public void ListPagesAndFilters()
    {
        DanceLobbyControl lobby = EnterLobby();
        for (int i = 1; i <= 7; i++)
        {
            Rooms.Rooms.Add(new RoomData { Index = 2000 + i, Name = "List" + i });
        }
        // Index 5 is "List6", set to Bubble mode. Index 6 is "List7", set to playing.
        Rooms.Rooms[5].Info = new DanceSceneMutableInfo { mode = EDanceMode.Bubble, musicId = 1 };
        Rooms.Rooms[6].State = EDanceSceneState.Playing;
        lobby.OnClickRefreshPage();
        // Six rooms fit on a page, so seven rooms make "1/2", and the next page holds only List7.
        Assert.True(RunUntil(() => ListedRooms().Count == 6));
        Assert.True(Shows("1/2"));
        lobby.OnDragNextPage();
        Assert.True(RunUntil(() => ListedRooms().SequenceEqual(new[] { "List7" })));

        // The Bubble filter leaves only List6, on a single page.
        Field<DanceRoomFilter>(lobby, "m_DanceRoomFilter").OnSelectDanceMode(EDanceMode.Bubble);
        Assert.True(RunUntil(() => ListedRooms().SequenceEqual(new[] { "List6" })));
        Assert.True(Shows("1/1"));
        DanceRoomFilter filter = Field<DanceRoomFilter>(lobby, "m_DanceRoomFilter");
        // The mode filter is reset before the waiting toggle is clicked, so only the playing List7
        // drops out, leaving six rooms on one page.
        filter.OnSelectDanceMode(EDanceMode.None);
        Assert.True(UnityHost.Click(Field<Toggle>(filter, "m_ToggleRoomWaiting").gameObject));
        Assert.True(RunUntil(() => ListedRooms().Count == 6 && !ListedRooms().Contains("List7") && Shows("1/1")));
    }

    [Fact]
    public void JoinByClickByNumberAndWithAPassword()
    {
        DanceLobbyControl lobby = EnterLobby();
        OtherPlayer other = new OtherPlayer();
        // The other player's room has password "123", so the wrong try below must leave it with
        // one member.
        other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Locked", password = "123" });
        other.WaitFor<PlayerJoinSceneRsp>();
        RoomData room = Rooms.Rooms.Single();

        UnityHost.SetInputText(Field<InputField>(lobby, "m_RoomNo"), room.Index.ToString());
        // Joining by room number also asks for the password before anything is sent to the room.
        lobby.OnClickJoinByRoomNo();
        PasswordUI password = Field<PasswordUI>(lobby, "m_PasswordUI");
        Assert.True(RunUntil(() => password.gameObject.activeSelf));
        UnityHost.SetInputText(Field<InputField>(password, "m_PasswordInput"), "999");
        password.OnClickSubmitPassword();
        Assert.True(RunUntil(() => Shows(Tip("PasswordIsNotRight"))));
        Assert.Single(room.Members);

        lobby.OnClickRefreshPage();
        Assert.True(RunUntil(() => ListedRooms().Contains("Locked")));
        // After refresh the locked room is the only one listed, so the first item is that room.
        UnityHost.ActiveComponents<DanceRoomItem>()[0].OnClickTheRoom();
        Assert.True(RunUntil(() => password.gameObject.activeSelf));
        UnityHost.SetInputText(Field<InputField>(password, "m_PasswordInput"), "123");
        password.OnClickSubmitPassword();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        Assert.Equal(2, room.Members.Count);
        Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, other.WaitFor<PlayerJoinSceneNtf>().playerInfo.playerId);
        // Both players join as dancers.
        Assert.Equal(2, WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer).Count);
        other.Dispose();
    }

    [Fact]
    public void QuickJoinTakesAnOpenRoomOrOffersToCreate()
    {
        DanceLobbyControl lobby = EnterLobby();
        // With no room to join, quick join opens the create-room window instead.
        lobby.OnClickQuickJoin();
        Assert.True(Field<CreateRoomUI>(lobby, "m_CreateRoomUI").gameObject.activeSelf);
        Field<CreateRoomUI>(lobby, "m_CreateRoomUI").OnCancelClick();

        OtherPlayer other = new OtherPlayer();
        other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Open" });
        other.WaitFor<PlayerJoinSceneRsp>();
        lobby.OnClickRefreshPage();
        Assert.True(RunUntil(() => ListedRooms().Contains("Open")));
        lobby.OnClickQuickJoin();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        Assert.True(Shows("Open"));
        other.Dispose();
    }

    [Fact]
    public void BackToTheWorldLeavesTheLobby()
    {
        DanceLobbyControl lobby = EnterLobby();
        lobby.OnClickBackToWorld();
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 600));
        Assert.Equal(EPlayerLocation.WORLD, GlobalDefine.s_CurPlayerLocation);
    }

    [Fact]
    public void TheListRefreshesItselfEveryTenSeconds()
    {
        DanceLobbyControl lobby = EnterLobby();
        RunFrames(2);
        // The room is added on the server after the lobby has shown its list, so only the lobby's
        // own refresh can list it.
        Rooms.Rooms.Add(new RoomData { Index = 3001, Name = "Later" });
        float start = Time.time;
        Assert.True(RunUntil(() => ListedRooms().Contains("Later"), 450));
        // It must appear 9 to 10.5 seconds after it was added, which matches a refresh every ten
        // seconds.
        Assert.InRange(Time.time - start, 9f, 10.5f);
    }
}
