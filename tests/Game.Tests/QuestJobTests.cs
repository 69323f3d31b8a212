using System.Linq;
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
        Assert.True(RunUntil(() => ItemModule.Find(role, 5001) == null && QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9001).IsRead, 60));

        Field<QuestContentZone>(Window<QuestUIControl>(), "m_QuestContentZone").OnSubmit();
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItem(5001) != null && QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9001) == null));
        Assert.Equal(2, ItemModule.Find(role, 5001).Count);
        Assert.False(Shows("First Steps"));

        Field<QuestFilterToggle[]>(Window<QuestUIControl>(), "m_FilterToggles").Single(t => t.m_QuestFilterType == EQuestFIlterType.Daily).OnToggleSelect(true);
        Assert.True(RunUntil(() => Shows("Daily Dance"), 60));

        QuestLogic.Instance.SendSubmitQuestReq(9002);
        Assert.True(RunUntil(() => Shows(SystemTips.GetTipsContent(ErrorID.Quest_InvalidQuestStatus.ToString()))));
        Assert.Null(ItemModule.Find(role, 5002));
        Assert.NotNull(QuestLogic.Instance.GetQuestInfoBodyByTemplateId(9002));
    }
}
