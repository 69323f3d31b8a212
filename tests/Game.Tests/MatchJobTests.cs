using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using Xunit;
using static GameHarness;

/// A Dancer (Audition) match from the wait room's start to the results screen and back to the room.
[Collection("Game")]
public class MatchJobTests
{
    [Fact]
    public void DancerMatchToResultsAndBackToTheRoom()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Match");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null, 600));
        Assert.Equal(EDanceSceneState.Playing, room.State);
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 900));
        Assert.Equal(EDanceSceneState.Waiting, room.State);
        Window<SummarizeWnd>().OnLeaveDanceRoom();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
    }
}
