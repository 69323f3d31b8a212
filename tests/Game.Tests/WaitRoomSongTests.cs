/*
 * Checks the wait room's music list window and its song rank board. The main player acts as host,
 * and a scripted other player reads the notifications. The list tests call item, filter and page
 * handlers directly. They then assert on the texts shown on the client and on the server's
 * RoomData.Info and Stage. The champion test first plays rounds through raw requests from the
 * other player, so the server has marks to rank.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The wait room's songs: the host's song list (favourites, song, mode, difficulty, stage) and the song's champion board.
[Collection("Game")]
public class WaitRoomSongTests
{
    [Fact]
    public void HostPicksSongModeAndDifficultyAndKeepsFavourites()
    {
        OtherPlayer other;
        RoomData room = WaitRoomJobTests.HostWithOther(out other);
        // The background music follows the room's song and is named "song_" plus its music id.
        Assert.True(RunUntil(() => BgMusic() == "song_" + room.Info.musicId));
        WaitRoomControl control = Window<WaitRoomControl>();
        control.OnShowMusicList();
        MusicListWnd list = Field<MusicListWnd>(control, "m_MusicListWnd");
        List<WaitRoomMusicItem> items = Field<List<WaitRoomMusicItem>>(list, "m_MusicItemList");
        // items is the window's own list object, so its Count is re-read on every poll. The list
        // counts as ready when it shows two song items and the favourites have been fetched.
        Assert.True(RunUntil(() => list.gameObject.activeSelf && items.Count == 2 && MusicData.s_HasGetCollectedMusic));
        WaitRoomMusicItem song = items.Single(i => i.MusicInfo.MusicID == 3);

        // Song 3 is collected twice. The second click gets the AlreadyCollect tip, and the song
        // stays a favourite with its button shown.
        song.OnClickCollectButton();
        song.OnClickCollectButton();
        Assert.True(RunUntil(() => Shows(Tip("Music_AlreadyCollectSong"))));
        Assert.True(MusicData.GetIsCollectById(3));
        Assert.True(Field<GameObject>(song, "m_CollectButton").activeSelf);
        // With the favourites filter on, only song 3's item stays active.
        UnityHost.Click(UnityHost.Find(UnityHost.PathOf(list.gameObject) + "/Filters/CollectArea"));
        Assert.Equal(new[] { 3 }, items.Where(i => i.gameObject.activeSelf).Select(i => i.MusicInfo.MusicID));

        // Selecting a song plays it at once, before confirm, and shows "Unranked".
        song.OnClickSelect();
        Assert.True(Shows("Unranked"));
        Assert.True(RunUntil(() => BgMusic() == "song_3"));
        // Each call moves difficulty, mode and stage one step from their current values. The
        // expected Normal, Bubble and SweetingWorld therefore depend on the starting values and on
        // page order.
        list.OnChangeDiffLevel();
        list.OnGONextModePage();
        list.OnGONextScenePage();
        list.OnClickConfirm();
        // The server's PlayerChangeMusicNtf to the other player carries the confirmed music, mode,
        // difficulty and background.
        DanceSceneMutableInfo info = other.WaitFor<PlayerChangeMusicNtf>().info;
        Assert.Equal(3, info.musicId);
        Assert.Equal(EDanceMode.Bubble, info.mode);
        Assert.Equal(EDifficulty.Normal, info.difficulty);
        Assert.Equal((int)EDanceScene.SweetingWorld, info.backgroundId);
        Assert.Equal(3, room.Info.musicId);
        // Afterwards the room panel shows "Night Lights" and "Bubble".
        Assert.True(RunUntil(() => Shows("Night Lights") && Shows("Bubble")));

        // Removing the favourite hides the item, because the favourites filter is still on.
        song.OnClickUnCollectButton();
        Assert.True(RunUntil(() => !MusicData.GetIsCollectById(3) && !song.gameObject.activeSelf));
        other.Dispose();
    }

    [Fact]
    public void ARandomSongIsDrawnAtTheStart()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Random");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        WaitRoomControl control = Window<WaitRoomControl>();
        control.OnShowMusicList();
        MusicListWnd list = Field<MusicListWnd>(control, "m_MusicListWnd");
        // The random item is stored as music id 0 in the room info. A real song is drawn only when
        // the stage starts.
        Field<WaitRoomMusicItem>(list, "m_RandomMusicItem").OnClickSelect();
        list.OnClickConfirm();
        Assert.True(RunUntil(() => room.Info.musicId == 0 && Shows("Random")));
        // Here the main player is alone in the room and starts the match with the state button.
        Field<StateBtnManager>(control, "m_StateBtnManger").OnStateButton();
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null, 600));
        // The drawn song is one of the two listed songs, id 1 or id 3. The client's match music
        // matches the server's stage.
        Assert.Contains(room.Stage.musicId, new[] { 1, 3 });
        Assert.Equal(room.Stage.musicId, MatchLogic.matchlogic.MatchMusicInfo.MusicID);
    }

    /// The other player plays a song alone; in its room the board's champion shows and the board lists its mark.
    [Fact]
    public void ChampionBoardShowsTheBestMarks()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        OtherPlayer other = new OtherPlayer();
        other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Champ" });
        other.WaitFor<PlayerJoinSceneRsp>();
        // There are two solo rounds, scoring 1234 and then 999. Each round runs start, prepare,
        // ToStart, a one-round report and ToEnd, and waits for the notification after each step.
        foreach (int mark in new[] { 1234, 999 })
        {
            other.Send(new PlayerStartReq());
            other.WaitFor<PrepareStartNtf>();
            other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToStart });
            other.WaitFor<StartStageNtf>();
            other.Send(new ReportRoundInfoReq { curRound = 1, mark = mark, listInfo = { new AuditionModeRoundInfo { rank = ERoundRank.Perfect, ballCount = 1 } } });
            other.Send(new PlayerChangeStateInSceneReq { state = (int)EDanceScenePlayerState.ToEnd });
            other.WaitFor<EndStageNtf>();
        }
        other.Send(new GetMySongScoreRankListReq());
        // The server's rank list for Audition mode holds 1 under key 1.
        Assert.Equal(1, other.WaitFor<GetMySongScoreRankListRsp>().dictRankList[EDanceMode.Audition][1]);

        // The main player joins the only room by its number so it can see that room's board.
        UnityHost.SetInputText(Field<InputField>(lobby, "m_RoomNo"), RoomJobTests.Rooms.Rooms.Single().Index.ToString());
        lobby.OnClickJoinByRoomNo();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null, 600));
        SongRankWnd board = Field<SongRankWnd>(Window<WaitRoomControl>(), "m_SongRankWnd");
        Assert.True(RunUntil(() => board.gameObject.activeSelf && Shows(other.Role.Name)));
        board.OnClickShowSongRank();
        // Only the better mark, 1234, is listed. 999 does not appear.
        Assert.True(Shows("Top Dancer") && Shows("Dance Together") && Shows("1234"));
        Assert.False(Shows("999"));
        other.Dispose();
    }
}
