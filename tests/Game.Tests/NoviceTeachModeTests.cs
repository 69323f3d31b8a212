using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The mode tutorials from the settings window, step by step with next and the mode's own input, to skip or the
/// end back to the world; the guide of the tutorial quest in the settings window.
[Collection("Game")]
public class NoviceTeachModeTests
{
    private static NoviceTeachControl Open(EDanceMode mode)
    {
        EnterWorld();
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null));
        // Tab 1 is the tutorial tab, where the mode buttons are.
        Assert.True(UnityHost.Click(Field<System.Collections.Generic.List<Toggle>>(Window<SetControl>(), "m_Toggles")[1].gameObject));
        // The button name is built from the enum name, for example "m_AuditionMatchBtn".
        Assert.True(UnityHost.Click(Field<RectTransform>(Window<SetControl>(), "m_MatchTeach").Find("m_" + mode + "MatchBtn").gameObject));
        Assert.True(RunUntil(() => Window<NoviceTeachControl>() != null, 900));
        return Window<NoviceTeachControl>();
    }

    private static bool At(ENoviceTeachStep step, int frames = 300)
    {
        return RunUntil(() => NoviceTeachLogic.Instance.CurrentStep == step, frames);
    }

    private static void BackToTheWorld()
    {
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        // Back in the world, no tutorial window may remain.
        Assert.Null(Window<NoviceTeachControl>());
    }

    /// The Dancer tutorial's first dialog with the teacher, next, then skip (yes in the box) back to the world; the
    /// tutorial begun completes the quest "Mode Tutorial".
    [Fact]
    public void DancerTutorialStepsThenSkipBackToTheWorld()
    {
        NoviceTeachControl control = Open(EDanceMode.Audition);
        Assert.Equal(EPlayerLocation.NOVICETEACH, GlobalDefine.s_CurPlayerLocation);
        Assert.Equal(ENoviceTeachStep.AuditionDialog0, NoviceTeachLogic.Instance.CurrentStep);
        Assert.Equal("Teacher", Field<Text>(control, "m_NameTxt").text);
        control.OnClickNext();
        // Next advances exactly one step; the enum follows the tutorial's order.
        Assert.Equal(ENoviceTeachStep.AuditionDialog0 + 1, NoviceTeachLogic.Instance.CurrentStep);

        control.OnClickSkip();
        CommonUI.Instance.TipsBox.OnClickYes();
        BackToTheWorld();
        // The quest completes even though the tutorial was skipped.
        Assert.True(RunUntil(() => QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.MatchTeach) == AcceptedQuestStatus.Completed));
    }

    /// The Dancer tutorial's two taught rounds (arrows on a standing ball, space when it stops), the warm-up
    /// on the tutorial stage and the end.
    [Fact]
    public void DancerTutorialRoundsWarmUpAndEnd()
    {
        NoviceTeachControl control = Open(EDanceMode.Audition);
        Assert.True(At(ENoviceTeachStep.AuditionDialog0));
        control.OnClickNext();
        NoviceTeachAudition audition = Window<NoviceTeachAudition>();
        Assert.True(At(ENoviceTeachStep.Round0_ImmobileBall));
        audition.OnLeftPressed();
        Assert.True(At(ENoviceTeachStep.Round0_ClickSpace));
        audition.OnSpacePressed();
        Assert.True(At(ENoviceTeachStep.AuditionDialog1));
        // Two dialogs stand between the first round and the second.
        control.OnClickNext();
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.Round1_ImmobileBall));
        audition.OnLeftPressed();
        audition.OnUpPressed();
        Assert.True(At(ENoviceTeachStep.Round1_ClickSpace));
        audition.OnSpacePressed();
        Assert.True(At(ENoviceTeachStep.AuditionDialog3));
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.AuditionDialog4, 1200) && Shows("Congratulations, you have completed the tutorial")); // a warm-up song of 30 s
        control.OnClickNext();
        BackToTheWorld();
    }

    [Fact]
    public void HotDancerTutorialFromTapsAndPressToTheEnd()
    {
        NoviceTeachControl control = Open(EDanceMode.Beatup);
        Assert.True(At(ENoviceTeachStep.BeatupStartDialog0));
        Assert.True(Shows("Welcome to the Hot Dancer Mode tutorial"));
        control.OnClickNext();
        NoviceTeachBeatup beatup = Window<NoviceTeachBeatup>();
        Assert.Equal(EGuideStep.NTBeatup_OneClickFirst, GuideData.Instance.CurrentStep);
        // Single taps on each top key, then both top keys together, then both bottom keys held
        // down.
        beatup.OnLTDown(null);
        beatup.OnLTUp(null);
        beatup.OnRTDown(null);
        beatup.OnRTUp(null);
        beatup.OnLTDown(null);
        beatup.OnRTDown(null);
        beatup.OnLTUp(null);
        beatup.OnRTUp(null);
        beatup.OnLBDown(null);
        beatup.OnRBDown(null);
        // The bottom keys are released only after the step has moved on, so the hold counts.
        Assert.True(At(ENoviceTeachStep.BeatupMixClickDialog1));
        beatup.OnLBUp(null);
        beatup.OnRBUp(null);
        control.OnClickNext();
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.BeatupUpdatePress));
        // A short tap on a press fails and leads to the retry dialog.
        beatup.OnLTDown(null);
        beatup.OnLTUp(null);
        Assert.True(At(ENoviceTeachStep.BeatupFailPressDialog3));
        control.OnClickNext();
        // Held down, the press passes. It is released only after the step has moved on.
        beatup.OnLTDown(null);
        Assert.True(At(ENoviceTeachStep.BeatupGoodPressDialog4));
        beatup.OnLTUp(null);
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.BeatupEndDialog5) && Shows("Congratulations, you have completed the tutorial"));
        control.OnClickNext();
        BackToTheWorld();
    }

    [Fact]
    public void BubbleTutorialClicksTheSoloAndComboBubblesThenSkip()
    {
        NoviceTeachControl control = Open(EDanceMode.Bubble);
        Assert.True(At(ENoviceTeachStep.OsuStartDialog0));
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.OsuShowOneClickDialog1) && Shows("Solo Bubble"));
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.OsuOneClickReachP));
        NoviceTeachOsu osu = Window<NoviceTeachOsu>();
        osu.CurOsuElement.OnClickBall(null);
        Assert.True(At(ENoviceTeachStep.OsuGoodOneClickDialog2));
        control.OnClickNext();
        // Two dialogs come before the combo bubble.
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.OsuMultiClickReachPFirst));
        osu.CurOsuElement.OnClickBall(null);
        Assert.True(At(ENoviceTeachStep.OsuMultiClickReachPSecond)); // the second circle's 1 s
        Assert.True(RunUntil(() => Shows("Now click twice")));
        osu.CurOsuElement.OnClickBall(null);
        Assert.True(At(ENoviceTeachStep.OsuGoodMultiClickDialog4));
        control.OnClickSkip();
        CommonUI.Instance.TipsBox.OnClickYes();
        BackToTheWorld();
    }

    [Fact]
    public void SuperIdolTutorialTapsOnTheNotesThenSkip()
    {
        NoviceTeachControl control = Open(EDanceMode.Karaoke);
        Assert.True(At(ENoviceTeachStep.LyrciStartDialog0));
        Assert.True(Shows("Welcome to the Super Idol Mode tutorial"));
        control.OnClickNext();
        Assert.True(At(ENoviceTeachStep.LyricOneClickReachPFirst));
        NoviceTeachLyric lyric = Window<NoviceTeachLyric>();
        // The first note is taken with Left, the second with Right.
        lyric.OnLeftDown(null);
        lyric.OnLeftUp(null);
        Assert.True(At(ENoviceTeachStep.LyricOneClickReachPSecond));
        lyric.OnRightDown(null);
        lyric.OnRightUp(null);
        Assert.True(At(ENoviceTeachStep.LyricMixClickDialog1));
        control.OnClickSkip();
        CommonUI.Instance.TipsBox.OnClickYes();
        BackToTheWorld();
    }

    /// The guide of the quest "Mode Tutorial" (143, in progress for a new role) in the settings window: it points
    /// at the tutorial tab, then at the Dancer tutorial's button.
    [Fact]
    public void ModeTutorialGuidePointsAtTheTabThenTheButton()
    {
        EnterWorld();
        // A new role has the quest in progress, which the guide needs in order to show.
        Assert.Equal(AcceptedQuestStatus.InProgress, QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.MatchTeach));
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null && CommonUI.Instance.CommonGuide.gameObject.activeInHierarchy && Shows("Select the Mode Tutorial screen")));
        Toggle tab = Field<System.Collections.Generic.List<Toggle>>(Window<SetControl>(), "m_Toggles")[1];
        Assert.True(UnityHost.Click(tab.gameObject));
        // Clicking tab 1 turns tab 0 off.
        Assert.False(Field<System.Collections.Generic.List<Toggle>>(Window<SetControl>(), "m_Toggles")[0].isOn);
        Assert.True(RunUntil(() => Shows("Get a hang of the Dancer Mode")));
        Assert.Equal(EGuideStep.MatchTeach_ClickTeachBtn, GuideData.Instance.CurrentStep);
    }
}
