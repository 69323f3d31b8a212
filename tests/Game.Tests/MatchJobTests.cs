using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// A Dancer (Audition) or Bubble match from the wait room's start to the results screen and back to the room.
[Collection("Game")]
public class MatchJobTests
{
    /// The match's end gives experience (shown in the results) that raises a new role to level 2 by LevelStaticData,
    /// so the level-up award is claimed and the personal board's bar counts toward level 3.
    [Fact]
    public void DancerMatchToResultsAndBackToTheRoom()
    {
        RoomData room = DanceAlone("Match");
        RoleData role = GameHarness.Server.SessionOf(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId).Role;
        Assert.Equal(EDanceSceneState.Waiting, room.State);
        // The first upgrade reward is the experience the match gave. The cast expects that entry
        // to be a GameResourceItem.
        GameResourceItem exp = (GameResourceItem)Field<System.Collections.Generic.List<GameItemBase>>(Window<SummarizeWnd>(), "m_UpgradeRewards")[0];
        Assert.Equal(LevelModule.MatchExp, exp.amount);
        Assert.Equal(2, GamePlayer.MainPlayer.PlayerAttr.AttrData.Level);
        Window<SummarizeWnd>().OnLeaveDanceRoom();
        // m_IsCreatingRoom must be false as well as the window being open, because the room is
        // still being rebuilt when its window first opens after the results.
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        // Both the server's record and the client's attributes must show the level-2 award as
        // claimed.
        Assert.True(RunUntil(() => ActivityRoleData.Of(role).LevelUpRewardLevel == 2 && GamePlayer.MainPlayer.PlayerAttr.AttrData.LevelUpRewardLevel == 2));
        // Asking for the player's own attributes opens the personal board on them.
        ClientNet.SendMessage(new GetPlayerAttrReq { playerId = role.RoleId });
        Assert.True(RunUntil(() => Window<PersonalInfoView>() != null));
        // The bar reads "current / next": the match experience left after level 2's threshold,
        // over level 3's threshold. For example, with 150 experience, a level-2 Exp of 100 and a
        // level-3 Exp of 200, it reads "50 / 200".
        Assert.Equal(LevelModule.MatchExp - StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.LevelStaticData>(2).Exp + " / "
            + StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.LevelStaticData>(3).Exp, Field<UnityEngine.UI.Text>(Window<PersonalInfoView>(), "m_ExpText").text);
    }

    /// A new role creates a room in the lobby and dances its Dancer match alone, to the results.
    internal static RoomData DanceAlone(string roomName)
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, roomName);
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        // With the role alone in the room as host, the state button starts the match.
        Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null, 600));
        Assert.Equal(EDanceSceneState.Playing, room.State);
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 3600)); // the song lasts 60 s (1800 frames), and the start waits on the server
        return room;
    }

    [Fact]
    public void SpaceOnTheBeatScoresAPerfectRound()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Beat");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null, 600));
        PlayPerfectRound(Window<AuditionMatchControl>());
        // This is the mark a single Perfect round of one ball at Easy should earn. Both count
        // arguments are 0, as for this first round.
        int mark = AuditionScoreAlgorithm.CalculateAuScore(EDifficulty.Easy, 0, 0, new AuditionModeRoundInfo { rank = ERoundRank.Perfect, ballCount = 1 });
        Assert.True(RunUntil(() => room.Members[0].Mark == mark));
        Assert.Equal(1, room.Members[0].Ranks[ERoundRank.Perfect]);
    }

    /// Plays the Dancer match's next round (song 1's: an Up arrow) Perfect: its arrow as it opens, space as the ball
    /// reaches the check point.
    internal static void PlayPerfectRound(AuditionMatchControl control)
    {
        // Arrows are accepted only once the round is open.
        Assert.True(RunUntil(() => Field<bool>(control, "m_bRoundOpen"), 300));
        control.OnUpPressed();
        Transform ball = Field<Transform>(control, "m_CheckBall");
        // Space is pressed only when the ball is at most 8 units past 296. A press outside that
        // range is not on the check point.
        Assert.True(RunUntil(() => ball.localPosition.x >= 296f, 300));
        Assert.InRange(ball.localPosition.x, 296f, 304f);
        control.OnSpacePressed();
    }

    /// The host starts a match with another player who is ready, in a mode other than Dancer picked in the song list.
    private static RoomData StartWithOther(out OtherPlayer other, EDanceMode mode = EDanceMode.Audition)
    {
        RoomData room = WaitRoomJobTests.HostWithOther(out other);
        // Audition is the room's default, so the song list is opened only to change the mode.
        if (mode != EDanceMode.Audition)
        {
            Window<WaitRoomControl>().OnShowMusicList();
            MusicListWnd list = Field<MusicListWnd>(Window<WaitRoomControl>(), "m_MusicListWnd");
            Assert.True(RunUntil(() => list.gameObject.activeSelf));
            // This pages through the modes until the wanted one shows. It never ends if the list
            // does not offer that mode.
            while (Field<EDanceMode>(list, "m_CurDanceMode") != mode)
            {
                list.OnGONextModePage();
            }
            list.OnClickConfirm();
            Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode == mode));
        }
        ulong otherId = other.Role.RoleId;
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.Ready });
        // The client must have seen the other as Ready before the host presses start.
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerById(otherId).PlayerInfo.state == (int)EDanceScenePlayerState.Ready));
        Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
        // The other reports ToStart only after the server's PrepareStartNtf. The match plays once
        // both players have started.
        other.WaitFor<PrepareStartNtf>();
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToStart });
        Assert.True(RunUntil(() => Window<MatchControlBase>() != null && room.State == EDanceSceneState.Playing, 600));
        return room;
    }

    /// A Bubble room of two (song 1, Res/Stage/1_Bubble.txt): the host clicks the first bubble when its circle closes,
    /// 1 s after it shows (a solo bubble on its beat: OsuScoreAlgorithm's mark), lets the second and the combo bubble
    /// pass (a Miss of 0) and holds the press from its beat to its end, whose middle beats and end count in the combo;
    /// the other's mark shows too; the results rank the two, with the host's combo and Perfect streak as its screen's,
    /// and both are back in the room.
    [Fact]
    public void BubbleMatchMarksTheClickedAndTheMissedBubble()
    {
        OtherPlayer other;
        RoomData room = StartWithOther(out other, EDanceMode.Bubble);
        OsuMatchControl control = Window<OsuMatchControl>();
        Assert.NotNull(control);
        OsuMatchElement bubble = null;
        Assert.True(RunUntil(() => (bubble = Window<OsuMatchElement>()) != null, 300));
        // 30 frames make 1 s (1800 frames are 60 s), the time the circle takes to close.
        RunFrames(30);
        bubble.OnClickBall(null);
        // A single rank entry means the click has been marked.
        Assert.True(RunUntil(() => room.Members[0].Ranks.Count == 1));
        ERoundRank rank = room.Members[0].Ranks.Keys.Single();
        Assert.InRange(rank, ERoundRank.Great, ERoundRank.Perfect); // on the beat within a frame
        int mark = OsuScoreAlgorithm.CalculateOsuScore(room.Info.difficulty, 0, 0, new BubbleModeRoundInfo { rank = rank, opera = EBubbleOpera.SingleHit });
        Assert.True(mark > 0 && room.Members[0].Mark == mark && Shows(rank.ToString()));
        // The second bubble is left to pass; 150 frames give it 5 s to become a Miss. The mark
        // stays the same because a Miss adds 0.
        Assert.True(RunUntil(() => room.Members[0].Ranks.ContainsKey(ERoundRank.Miss), 150) && Shows("Miss"));
        Assert.Equal(mark, room.Members[0].Mark);
        OsuElemLongPress press = null;
        Assert.True(RunUntil(() => (press = Window<OsuElemLongPress>()) != null, 300));
        // As with the first bubble, this waits 1 s for the press to reach its beat.
        RunFrames(30);
        press.OnPressDownBall(null);
        // Four ranks in all: the clicked bubble, the Miss and two more that come only once the
        // press is held to its end.
        Assert.True(RunUntil(() => room.Members[0].Ranks.Values.Sum() == 4, 150)); // held to its end
        press.OnPressUpBall(null);
        Text combo = Field<Text>(Window<MarkPanelExtra>(), "m_ComboText");
        Text perfects = Field<Text>(Window<MarkPanelExtra>(), "m_ContinuousPText");
        Assert.Equal("5", combo.text); // its beat, its 3 middle beats and its end
        // The panel's values are kept now, to compare with the results screen after the panel
        // closes.
        string[] screen = { combo.text, perfects.text };

        // 7777 is far above the host's mark, so the other's line can be told apart and ranks
        // first.
        other.Send(new ReportRoundInfoReq { curRound = 1, mark = 7777, listInfo = { new BubbleModeRoundInfo { rank = ERoundRank.Perfect, opera = EBubbleOpera.SingleHit } } });
        Assert.True(RunUntil(() => Shows("7777") && Shows(other.Role.Name)));
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 3600));
        // Keys come in rank order, best mark first, so the other comes before the host.
        Assert.Equal(new[] { other.Role.RoleId, room.Members[0].RoleId }, Field<System.Collections.Generic.Dictionary<ulong, EndStagePlayerInfo>>(Window<SummarizeWnd>(), "m_StagePlayerInfo").Keys);
        Assert.Equal(screen, ResultsComboAndStreak());
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 900));
        Assert.Equal(EDanceSceneState.Waiting, room.State);
        other.Dispose();
    }

    /// Two dancers: the other's round mark comes back to the room and shows on the mark panel, then on the results,
    /// which close by themselves back to the room, where the other gets ready again and the host starts a second match.
    [Fact]
    public void TheOtherDancersMarkShowsOnThePanelAndTheResults()
    {
        OtherPlayer other;
        RoomData room = StartWithOther(out other);
        // Marks add up: 777 here plus 100 in round 2 give the 877 the results show.
        other.Send(new ReportRoundInfoReq { curRound = 1, mark = 777, listInfo = { new AuditionModeRoundInfo { rank = ERoundRank.Perfect, ballCount = 1 } } });
        Assert.True(RunUntil(() => Shows("777") && Shows(other.Role.Name)));
        other.Send(new ReportRoundInfoReq { curRound = 2, mark = 100, listInfo = { new AuditionModeRoundInfo { rank = ERoundRank.Great, ballCount = 1 } } });
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null && Shows("877"), 3600));
        // the results list the dancers by their marks, best first, each with its longest combo and Perfect streak
        EndStagePlayerInfo best = Field<System.Collections.Generic.Dictionary<ulong, EndStagePlayerInfo>>(Window<SummarizeWnd>(), "m_StagePlayerInfo").Values.First();
        Assert.Equal(other.Role.RoleId, best.id);
        // Two rounds of one ball each give a combo of 2. The Perfect streak is 1 because round 2
        // was Great.
        Assert.Equal(2, best.comboNum);
        Assert.Equal(1, best.continuePerfectNum);
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 900));
        // the room was told that the other waits again
        Assert.Equal((int)EDanceScenePlayerState.Wait, WaitRoomLogic.waitRoomlogic.GetPlayerById(other.Role.RoleId).PlayerInfo.state);
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.Ready });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerById(other.Role.RoleId).PlayerInfo.state == (int)EDanceScenePlayerState.Ready));
        Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger").OnStateButton();
        other.WaitFor<PrepareStartNtf>();
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToStart });
        // A second match starting proves the room was reset properly after the first.
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null && room.State == EDanceSceneState.Playing, 600));
        other.Dispose();
    }

    /// A Super Idol (Karaoke) match: the host taps the first note (after a wrong key that does nothing) while its keys
    /// show and lets the second pass, so the others see its rounds marked by LyricScoreAlgorithm, the second a Miss;
    /// it lets the third pass and holds the fourth, a hold, to its end, whose middle beats and end count in the combo;
    /// the other's better mark leads the results, with the host's combo and Perfect streak as its screen's, and both
    /// are back in the room.
    [Fact]
    public void SuperIdolRoundsAreMarkedByTheKeysPressed()
    {
        OtherPlayer other;
        RoomData room = StartWithOther(out other, EDanceMode.Karaoke);
        ulong hostId = room.Host.RoleId;
        LyricMatchControl control = Window<LyricMatchControl>();
        Text note = Field<Text>(control, "m_NoteText");
        Text rank = Field<Text>(control, "m_RankText");
        Assert.True(RunUntil(() => note.gameObject.activeSelf, 300));
        Assert.Equal("Left", note.text);
        // A few frames into the note's keys, so the press falls while they show.
        RunFrames(5);
        // Right on a Left note is the wrong key: no rank may show.
        control.OnRightDown(null);
        control.OnRightUp(null);
        Assert.False(rank.gameObject.activeSelf);
        control.OnLeftDown(null);
        control.OnLeftUp(null);
        // The rank text is the name of an ERoundRank value.
        ERoundRank hit = (ERoundRank)System.Enum.Parse(typeof(ERoundRank), rank.text);
        Assert.InRange(hit, ERoundRank.Great, ERoundRank.Perfect);
        int mark = LyricScoreAlgorithm.CalculateLyricScore(EDifficulty.Easy, 0, 0, new KaraokeModeRoundInfo { rank = hit, opera = EKaraokeOpera.SingleDirection });
        // The other is told of the host's round mark through SyncRoundMarkNtf.
        Assert.Equal(mark, other.WaitFor<SyncRoundMarkNtf>(n => n.id == hostId).mark);
        // The second note is not pressed. Within 300 frames it is reported as a Miss, and the
        // total stays at the first mark.
        SyncRoundMarkNtf missed = other.WaitFor<SyncRoundMarkNtf>(n => n.id == hostId, 300);
        Assert.Equal("Miss", rank.text);
        Assert.Equal(ERoundRank.Miss, missed.listInfo.Single().rank);
        Assert.Equal(mark, missed.totalMark);
        Assert.True(RunUntil(() => note.gameObject.activeSelf && note.text == "Hold Left", 450));
        RunFrames(5);
        control.OnLeftDown(null);
        Assert.True(RunUntil(() => !note.gameObject.activeSelf, 150)); // held while its keys show
        control.OnLeftUp(null);
        Text combo = Field<Text>(Window<MarkPanelExtra>(), "m_ComboText");
        Assert.Equal("9", combo.text); // its beat, its 7 middle beats and its end
        string[] screen = { combo.text, Field<Text>(Window<MarkPanelExtra>(), "m_ContinuousPText").text };

        other.Send(new ReportRoundInfoReq { curRound = 1, mark = 7777, listInfo = { new KaraokeModeRoundInfo { rank = ERoundRank.Perfect, opera = EKaraokeOpera.SingleDirection } } });
        Assert.True(RunUntil(() => Shows("7777")));
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 3600));
        Assert.Equal(new[] { other.Role.RoleId, hostId }, Field<System.Collections.Generic.Dictionary<ulong, EndStagePlayerInfo>>(Window<SummarizeWnd>(), "m_StagePlayerInfo").Keys);
        Assert.Equal(screen, ResultsComboAndStreak());
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 900));
        other.Dispose();
    }

    /// The longest combo and Perfect streak that the results show of the main player.
    private static string[] ResultsComboAndStreak()
    {
        MyScoresInfo mine = Field<MyScoresInfo>(Window<SummarizeWnd>(), "m_MyScoreInfo");
        return new[] { Field<Text>(mine, "m_ComboCount").text, Field<Text>(mine, "m_Combo_P_Count").text };
    }

    /// A dancer quits the match (yes in the box) back to the lobby; the other, who has finished, gets the results.
    [Fact]
    public void QuittingTheMatchGoesToTheLobbyAndTheOtherGetsTheResults()
    {
        OtherPlayer other;
        RoomData room = StartWithOther(out other);
        // The other finishes first, so it still gets the results when the host quits.
        other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
        Assert.True(RunUntil(() => room.Find(other.Role.RoleId).State == EDanceScenePlayerState.ToEnd));

        Window<AuditionMatchControl>().OnQuitClick();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<DanceLobbyControl>() != null, 600));
        // The quitting host is taken out of the room's members.
        Assert.Single(room.Members);
        // The results go to the other alone.
        Assert.Equal(other.Role.RoleId, other.WaitFor<EndStageNtf>().listPlayer.Single().id);
        other.Dispose();
    }
}
