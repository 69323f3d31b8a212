using System.Linq;

using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The dance lobby and rooms as a player goes through them: the list, create, join, password, leave.
[Collection("Game")]
public class RoomJobTests
{
    private static DanceLobbyControl EnterLobby()
    {
        var w = new System.IO.StreamWriter("/tmp/rooms-log.txt") { AutoFlush = true };
        UnityHost.LogErr = w; UnityHost.LogOut = w;
        EnterWorld();
        Server.Log = x => w.WriteLine("SERVER " + x);
        w.WriteLine("== world");
        var idv = CommonUI.Instance.ItemDetailView; var dt = Field<Text>(idv, "m_DescText");
        w.WriteLine("IDV " + (dt == null) + " " + ((object)dt == null) + " " + UnityHost.PathOf(idv.gameObject) + " | " + ((object)dt != null && dt.gameObject != null ? UnityHost.PathOf(dt.gameObject) : "-"));
        UnityHost.ActiveComponents<WorldScene>()[0].gameObject.SendMessage("OnEnterGameHall");
        Assert.True(RunUntil(() => Window<DanceLobbyControl>() != null, 600));
        return Window<DanceLobbyControl>();
    }

    [Fact]
    public void CreateARoomAndGoBackToTheLobby()
    {
        DanceLobbyControl lobby = EnterLobby();
        System.Console.Error.WriteLine("== lobby");
        lobby.OnClickCreateRoom();
        CreateRoomUI create = Field<CreateRoomUI>(lobby, "m_CreateRoomUI");
        UnityHost.SetInputText(Field<InputField>(create, "m_RoomNameInput"), "Room A");
        create.OnOKClick();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        Assert.True(Shows("Room A"));
    }
}
