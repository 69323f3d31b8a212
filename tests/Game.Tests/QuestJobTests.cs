/*
 * Checks quest progress from both sides: QuestLogic and the shown window text on the client, and
 * the role's item records on the server. The first test walks the quest window through listing,
 * reading, submitting, filtering and a refused submit. The second dances one match, leaves, logs
 * in again on the same account, and checks that the server sends the completed progress again.
 */
using System.Linq;
using Protocols;
using RoleData = GameServer.RoleData;
using ItemModule = GameServer.ItemModule;
using Protocols.Error;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class QuestJobTests
{
    /// The quest window lists the role's quests from the server (level-1 targets completed), filters them, marks
    /// the selected one read, submits it (its reward into the bag) and refuses a quest still in progress.
    [Fact]
    public void QuestsListFilterReadAndSubmit()
    {
        string name = EnterWorld();
        RoleData role = Server.Data.FindRoleByName(name);
        Window<MenuBarControl>().OnQuestBtnClick();
        Assert.True(RunUntil(() => Window<QuestUIControl>() != null && Shows("First Steps")));
        Assert.True(Shows("Rising Star"));
        Assert.False(Shows("Daily Dance"));
        // Waits, for up to 60 frames, until the selected quest 9001 is marked read, while the
        // server still holds none of its reward item 5001.
        Assert.True(RunUntil(() => ItemModule.Find(role, 5001) == null && QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9001).IsRead, 60));

        // The submit button's handler sits on the private content zone, so it is reached through
        // Field.
        Field<QuestContentZone>(Window<QuestUIControl>(), "m_QuestContentZone").OnSubmit();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(5001) != null && QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9001) == null));
        // The server's bag now holds two of item 5001.
        Assert.Equal(2, ItemModule.Find(role, 5001).Count);
        Assert.False(Shows("First Steps"));

        // Clicks the Daily filter toggle the way a user would. Click must report that it hit
        // something.
        Assert.True(UnityEngine.UnityHost.Click(Field<QuestFilterToggle[]>(Window<QuestUIControl>(), "m_FilterToggles").Single(t => t.m_QuestFilterType == EQuestFIlterType.Daily).gameObject));
        Assert.True(RunUntil(() => Shows("Daily Dance"), 60));
        // Choosing Daily turns off the first toggle.
        Assert.False(Field<QuestFilterToggle[]>(Window<QuestUIControl>(), "m_FilterToggles")[0].GetComponent<UnityEngine.UI.Toggle>().isOn);

        // Quest 9002 is still in progress, so a direct submit is refused. No reward 5002 reaches
        // the server, and the quest stays listed.
        QuestLogic.Instance.SendSubmitQuestReq(9002);
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.Quest_InvalidQuestStatus.ToString()))));
        Assert.Null(ItemModule.Find(role, 5002));
        Assert.NotNull(QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9002));
        Window<QuestUIControl>().OnCloseBtnClick();
        Assert.True(RunUntil(() => Window<QuestUIControl>() == null && Window<WorldUIControl>() != null));
    }

    /// A match counts for the quests of matches danced (Daily Dance, Set Up a Room) and not for the others; after a
    /// new login the progress comes again and the quest window shows it.
    [Fact]
    public void AMatchCompletesTheMatchQuestsAndTheProgressComesAtLogin()
    {
        MatchJobTests.DanceAlone("Quests");
        Assert.True(RunUntil(() => QuestLogic.Instance.GetStatusByTemplateId(9003) == AcceptedQuestStatus.Completed));
        Assert.Equal(1, QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9003).ReachItemSet[0].ReachedNum);
        Assert.Equal(AcceptedQuestStatus.Completed, QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.SetWaitRoom));
        Assert.Equal(AcceptedQuestStatus.InProgress, QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.MatchTeach));
        // The account is read before leaving, because logging in again below needs it.
        string account = Server.Data.Roles[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId].Account;
        Window<SummarizeWnd>().OnLeaveDanceRoom();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        // Going back to the server screen drops the client's quest data, so progress seen after
        // login has to come from the server.
        EnterServer();
        Assert.Null(QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9003));
        Login(account, "pw");
        // Waits up to 900 frames, long enough for a full login and world load.
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && QuestLogic.Instance.GetStatusByTemplateId(9003) == AcceptedQuestStatus.Completed, 900));
        Window<MenuBarControl>().OnQuestBtnClick();
        Assert.True(RunUntil(() => Window<QuestUIControl>() != null && Shows("First Steps")));
        Window<QuestUIControl>().OnHandleFilter(EQuestFIlterType.Daily);
        // "(1/1)" is the Daily Dance progress: one match of one needed.
        Assert.True(RunUntil(() => Shows("Daily Dance") && Shows("(1/1)"), 60));
    }
}
