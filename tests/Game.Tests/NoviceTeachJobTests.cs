using Protocols;
using Xunit;
using static GameHarness;

/// The mode tutorial from the settings window: its steps, next and skip, back to the world.
[Collection("Game")]
public class NoviceTeachJobTests
{
    [Fact]
    public void DancerTutorialStepsThenSkipBackToTheWorld()
    {
        EnterWorld();
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null));
        Window<SetControl>().OnClickMatchTeach((int)EDanceMode.Audition);
        Assert.True(RunUntil(() => Window<NoviceTeachControl>() != null, 900));
        Assert.Equal(EPlayerLocation.NOVICETEACH, GlobalDefine.s_CurPlayerLocation);
        Assert.Equal(ENoviceTeachStep.AuditionDialog0, NoviceTeachLogic.Instance.CurrentStep);
        Assert.Equal("Teacher", Field<UnityEngine.UI.Text>(Window<NoviceTeachControl>(), "m_NameTxt").text);
        Window<NoviceTeachControl>().OnClickNext();
        Assert.Equal(ENoviceTeachStep.AuditionDialog0 + 1, NoviceTeachLogic.Instance.CurrentStep);

        Window<NoviceTeachControl>().OnClickSkip();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        Assert.Null(Window<NoviceTeachControl>());
    }
}
