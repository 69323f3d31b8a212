using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The guide of the quest "Set Up a Room" (146, in progress for a new role): the menu bar points at the quests;
/// in the host's song list it points at song, set and mode, then at confirm, and back in the room at start.
[Collection("Game")]
public class WaitRoomGuideTests
{
    /// <summary>
    /// A guide text counts only while the common guide is active.
    /// </summary>
    private static bool Guides(string text)
    {
        return CommonUI.Instance.CommonGuide.gameObject.activeInHierarchy && Shows(text);
    }

    [Fact]
    public void SetUpARoomGuideLeadsFromSongListToStart()
    {
        EnterWorld();
        Assert.True(RunUntil(() => Guides("Click the panel to look at new quests")));
        // A new role starts with this quest in progress.
        Assert.Equal(AcceptedQuestStatus.InProgress, QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.SetWaitRoom));
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Guided");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        WaitRoomControl control = Window<WaitRoomControl>();
        control.OnShowMusicList();
        Assert.True(RunUntil(() => Guides("Click on the picture to select your Song") && Shows("Select the Set") && Shows("Select the Mode")));
        // While the song, set and mode guides show, the step is SetWaitRoom_SelectDesc. The
        // confirm guide then follows without any input.
        Assert.Equal(EGuideStep.SetWaitRoom_SelectDesc, GuideData.Instance.CurrentStep);
        Assert.True(RunUntil(() => Guides("Confirm and return to the Room")));
        Field<MusicListWnd>(control, "m_MusicListWnd").OnClickConfirm();
        Assert.True(RunUntil(() => Guides("Click to Dance")));
        Assert.Equal(EGuideStep.SetWaitRoom_ClickStart, GuideData.Instance.CurrentStep);
    }
}
