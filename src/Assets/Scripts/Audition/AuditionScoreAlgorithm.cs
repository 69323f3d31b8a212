/*
 * Scores one judged round of the listening mode using the config record with id 1.
 * CalculateAuScore builds a hit score from the ball count and the rank's scale, adds a bonus for
 * consecutive Perfects, then weights both parts by difficulty factors read through the small
 * switch helpers and rounds to an int. The counters come in by value, so nothing here changes the
 * caller's streaks; the caller passes the counts as they stood before this round.
 */
using System;
using StaticData;
using Protocols;

public class AuditionScoreAlgorithm
{
    //计算听音模式的分数
    //eLevel: 计算模式: 普通模式计算系数、困难模式计算系数，简单模式计算系数
    //nComboCount: 听音的连击计数
    //nCPCount: 听音的P计数
    //auRoundInfo: 听音上报的音符状态信息
    public static int CalculateAuScore(EDifficulty eLevel, int nComboCount, int nCPCount, AuditionModeRoundInfo auRoundInfo)
    {
        int auScore = 0;
        // Ranks ordered below Miss score 0 without reading config. Miss itself still goes through
        // and earns its ScaleMiss share of the hit score.
        if (auRoundInfo.rank >= ERoundRank.Miss)
        {
            AuditionModeConfig auConfig = GlobalFunc.GetStaticDataById<AuditionModeConfig>(1);
            if (auConfig != null)
            {
                //hit note score
                float fRankScore = GetRankRatio(auRoundInfo.rank, auConfig);
                // The ball term grows with n·(n−1): 0 or 1 balls give a factor of 1, while 3 balls
                // give 6·RatioB + 1, so larger groups are worth far more than a linear count.
                float fHitNoteScore = (auConfig.RatioB * auRoundInfo.ballCount * (auRoundInfo.ballCount - 1) + 1) * auConfig.ConstantA * fRankScore;

                float fRankComboScore = 0.0f;
                //combo and cp score
                if (auRoundInfo.rank > ERoundRank.Miss)
                {
                    // These increments change only the local copies. A Miss or worse leaves both
                    // counts as passed, and a non-Perfect hit does not reset nCPCount here.
                    ++nComboCount;
                    if (auRoundInfo.rank == ERoundRank.Perfect)
                    {
                        ++nCPCount;
                        // The bonus starts at the second consecutive Perfect. Passing nCPCount 1
                        // makes it 2, which gives fHitNoteScore × (RatioK² − RatioJ).
                        if (nCPCount >= 2)
                        {
                            fRankComboScore = fHitNoteScore * ((float)Math.Pow(auConfig.RatioK, nCPCount) - auConfig.RatioJ);
                        }
                    }
                }

                float fBaseRatio = GetBaseRatio(eLevel, auConfig);
                float fCPRatio = GetCPRatio(eLevel, auConfig);
                // Math.Round to 0 digits uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                auScore = (int)Math.Round(fHitNoteScore * fBaseRatio + fRankComboScore * fCPRatio, 0);
            }
        }
        return auScore;
    }

    //获取分数比例系数组件
    //eLevel: 当前模式
    //auConfig: 模式配置参数
    static float GetBaseRatio(EDifficulty eLevel, AuditionModeConfig auConfig)
    {
        // A difficulty other than these three falls through with 0, which zeroes the base part of
        // the score.
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = auConfig.ScaleNormal;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = auConfig.ScaleHard;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = auConfig.ScaleEasy;
                }
                break;
        }
        return fRatio;
    }

    //获取combo比率系数
    static float GetComboRatio(EDifficulty eLevel, AuditionModeConfig auConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = auConfig.RatioNM;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = auConfig.RatioHM;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = auConfig.RatioEM;
                }
                break;
        }
        return fRatio;
    }

    //获取P比率系数
    static float GetCPRatio(EDifficulty eLevel, AuditionModeConfig auConfig)
    {
        // This weights the consecutive-Perfect bonus. As with the other switches, an unlisted
        // difficulty yields 0 and drops the bonus.
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = auConfig.RatioNN;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = auConfig.RatioHN;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = auConfig.RatioEN;
                }
                break;
        }
        return fRatio;
    }

    //获取有效(P/Gj/G/gd)时分数比率
    static float GetRankRatio(ERoundRank eRank, AuditionModeConfig auConfig)
    {
        // A rank outside the five listed cases returns 0, so such a note adds no hit score.
        float fRatio = 0f;
        switch (eRank)
        {
            case ERoundRank.Perfect: {
                    fRatio = auConfig.ScalePerfect;
                }
                break;
            case ERoundRank.Great: {
                    fRatio = auConfig.ScaleGreat;
                }
                break;
            case ERoundRank.Good: {
                    fRatio = auConfig.ScaleGood;
                }
                break;
            case ERoundRank.Bad: {
                    fRatio = auConfig.ScaleBad;
                }
                break;
            case ERoundRank.Miss: {
                    fRatio = auConfig.ScaleMiss;
                }
                break;
        }
        return fRatio;
    }
}
