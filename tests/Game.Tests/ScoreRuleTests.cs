/*
 * Checks the score formulas of the Audition, Beatup, Lyric and Osu modes on chosen rounds against
 * totals worked out by hand. It also checks the Audition match control's beat judgement on offsets
 * placed around its band edges. The constructor loads the game's static data once for the shared
 * test collection, because the hand-worked rates come from those rows.
 */
using System.Runtime.CompilerServices;
using Protocols;
using StaticData;
using Xunit;

/// The score rules of the four modes on chosen rounds, against values worked out by hand from the rows of
/// src/Res/StaticData/*ModeConfig.tsv, and the Dancer beat judgement.
[Collection("Game")]
public class ScoreRuleTests
{
    /// <summary>
    /// Row 1 of the Audition mode config is used as a probe. If it is missing, the static data is
    /// not loaded yet, so the harness is started; once any test in the collection has started it,
    /// later instances skip this step.
    /// </summary>
    public ScoreRuleTests()
    {
        if (GlobalFunc.GetStaticDataById<AuditionModeConfig>(1) == null)
        {
            GameHarness.Start();
        }
    }

    /// <summary>
    /// The third argument counts the Perfects just before this round, so a value of 2 makes this
    /// the third Perfect in a row. The total of 2011.33 comes out as 2011.
    /// </summary>
    [Fact]
    public void AuditionScoreFromBallsRankAndPerfectChain()
    {
        // hit = (0.1*5*4+1)*300*1.0 = 900; third Perfect in a row: 900*(1.015^3-0.85) = 176.11; 900*2.0 + 176.11*1.2
        Assert.Equal(2011, AuditionScoreAlgorithm.CalculateAuScore(EDifficulty.Hard, 0, 2, new AuditionModeRoundInfo { rank = ERoundRank.Perfect, ballCount = 5 }));
        // (0.1*3*2+1)*300*0.85 = 408, *1.5; a first Perfect adds no chain bonus: 300*1.0
        Assert.Equal(612, AuditionScoreAlgorithm.CalculateAuScore(EDifficulty.Normal, 0, 0, new AuditionModeRoundInfo { rank = ERoundRank.Great, ballCount = 3 }));
        Assert.Equal(300, AuditionScoreAlgorithm.CalculateAuScore(EDifficulty.Easy, 4, 0, new AuditionModeRoundInfo { rank = ERoundRank.Perfect, ballCount = 1 }));
        // A Miss scores nothing here, whatever its ball count and earlier counts.
        Assert.Equal(0, AuditionScoreAlgorithm.CalculateAuScore(EDifficulty.Hard, 3, 3, new AuditionModeRoundInfo { rank = ERoundRank.Miss, ballCount = 6 }));
    }

    /// <summary>
    /// The two counts leave out the current round: 9 and 9 put combo and chain at 10. The long
    /// press works out to 1327.5 and comes out as 1328, so totals are rounded to the nearest point
    /// rather than cut off.
    /// </summary>
    [Fact]
    public void BeatupScoreWithComboRangesAndLongPress()
    {
        // 300*1*1; combo and chain 10 fall in the 29:0.2 range: 300 + 60*0.8 + 60*0.8
        Assert.Equal(396, BeatupScoreAlgorithm.CalculateBeatupScore(EDifficulty.Easy, 9, 9, new BeatupModeRoundInfo { rank = ERoundRank.Perfect, opera = EBeatupOpera.SingleClick }));
        // begin 255, middle 2*300*0.1 = 60, end 300*1.0*1.5 = 450; combo 30+30+45, chain 30+45: 765*1.5 + 105 + 75
        Assert.Equal(1328, BeatupScoreAlgorithm.CalculateBeatupScore(EDifficulty.Normal, 0, 0, new BeatupModeRoundInfo { rank = ERoundRank.Great, opera = EBeatupOpera.LongPress, midRankCount = 2, endRank = ERoundRank.Perfect }));
    }

    [Fact]
    public void LyricScoreWithDirectionsAndLongNotes()
    {
        // 300*0.6*1.5 = 270, *2.0; combo 9: 27*1.2
        Assert.Equal(572, LyricScoreAlgorithm.CalculateLyricScore(EDifficulty.Hard, 8, 0, new KaraokeModeRoundInfo { rank = ERoundRank.Good, opera = EKaraokeOpera.DoubleDirection }));
        // begin 450, middle 45, end Bad 300*0.5*1.5 = 225; combo 45+22.5, chain 45 (broken by the Bad end): 720 + 67.5*0.8 + 45*0.8
        Assert.Equal(810, LyricScoreAlgorithm.CalculateLyricScore(EDifficulty.Easy, 0, 0, new KaraokeModeRoundInfo { rank = ERoundRank.Perfect, opera = EKaraokeOpera.LongDoubleDirection, midRankCount = 1, endRank = ERoundRank.Bad }));
    }

    [Fact]
    public void OsuScoreWithTheDifficultyRatio()
    {
        // 300*0.5*1.0 = 150, *2.0; combo 6: 15*1.2
        Assert.Equal(318, OsuScoreAlgorithm.CalculateOsuScore(EDifficulty.Hard, 5, 3, new BubbleModeRoundInfo { rank = ERoundRank.Bad, opera = EBubbleOpera.MultiHit }));
        // begin 450, middle 2*450*0.1 = 90, end Great 300*0.85*1.5 = 382.5, *1.5; combo 45+45+38.25, chain 45+45
        Assert.Equal(1602, OsuScoreAlgorithm.CalculateOsuScore(EDifficulty.Normal, 0, 0, new BubbleModeRoundInfo { rank = ERoundRank.Perfect, opera = EBubbleOpera.LongClickDown, midRankCount = 2, endRank = ERoundRank.Great }));
    }

    [Fact]
    public void BeatRankBySharesOfTheCheckWidth()
    {
        // GetUninitializedObject builds the control without running any constructor, so no scene
        // is needed. Only what InitBeatRange sets is in place for CalBeatRank.
        AuditionMatchControl control = (AuditionMatchControl)RuntimeHelpers.GetUninitializedObject(typeof(AuditionMatchControl));
        control.InitBeatRange(200f);
        // These pairs straddle the band edges: 20 is still Perfect while 20.5 is already Great.
        // Likewise -200, on the 200 width, is still Bad while 200.5, just past it, is a Miss.
        Assert.Equal(EMatchBeatRank.Perfect, control.CalBeatRank(-20f));
        Assert.Equal(EMatchBeatRank.Great, control.CalBeatRank(20.5f));
        Assert.Equal(EMatchBeatRank.Great, control.CalBeatRank(-60f));
        Assert.Equal(EMatchBeatRank.Good, control.CalBeatRank(120f));
        Assert.Equal(EMatchBeatRank.Bad, control.CalBeatRank(-200f));
        Assert.Equal(EMatchBeatRank.Miss, control.CalBeatRank(200.5f));
    }
}
