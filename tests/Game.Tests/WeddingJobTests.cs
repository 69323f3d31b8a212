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
        }
    }
}
