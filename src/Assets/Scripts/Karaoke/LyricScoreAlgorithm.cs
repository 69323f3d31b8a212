/*
 * Scores one lyric (karaoke) round using the config record with id 1, in the same shape as the tap
 * modes. A begin-note score is the product of ConstantA, the rank scale and the operation scale.
 * The two long directions also add a duration score for mid ticks and a release score. Combo and
 * Perfect-streak counts are advanced locally in the order begin, ticks, release, and each step
 * adds bonuses looked up by streak length through GetRangeRatio. Difficulty ratios weight the
 * base, combo and Perfect parts separately before rounding. The counters are by-value inputs, so
 * this method never changes the caller's streaks.
 */
using System;
using System.Collections.Generic;
using StaticData;
using Protocols;

public class LyricScoreAlgorithm
{

    //计算歌词模式的分数
    //eLevel: 计算模式: 普通模式计算系数、困难模式计算系数，简单模式计算系数
    //nComboCount: 歌词的连击计数
    //nCPCount: 歌词的P计数
    //lyricRoundInfo: 歌词上报的音符状态信息
    public static int CalculateLyricScore(EDifficulty eLevel, int nComboCount, int nCPCount, KaraokeModeRoundInfo lyricRoundInfo)
    {
        int lyricScore = 0;
        // Ranks ordered below Miss return 0 before any config lookup. A Miss is still scored at
        // ScaleMiss but resets the combo.
        if (lyricRoundInfo.rank >= ERoundRank.Miss)
        {
            //获取歌词元素分数配置
            KaraokeModeConfig lyricConfig = GlobalFunc.GetStaticDataById<KaraokeModeConfig>(1);
            if (lyricConfig != null)
            {
                //begin
                float fRankScore = GetRankRatio(lyricRoundInfo.rank, lyricConfig);
                float fOperScore = GetOperRatio(lyricRoundInfo.opera, lyricConfig);
                float fBeginNoteScore = lyricConfig.ConstantA * fRankScore * fOperScore;

                // The combo survives any hit above Miss, while the Perfect streak needs an exact
                // Perfect. For example, combo 2 and CP 2 with a Good gives combo 3 and CP 0.
                nComboCount = (lyricRoundInfo.rank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                nCPCount = (lyricRoundInfo.rank == ERoundRank.Perfect ? (nCPCount + 1) : 0);

                //seg1: combo and cp
                float fRankComboScore = CalcComboScore(nComboCount, fBeginNoteScore, lyricConfig);
                float fRankCPerfectScore = CalcCPScore(nCPCount, fBeginNoteScore, lyricConfig);

                //seg2: long press
                float fLongPressDurationScore = 0f;
                float fLongPressPressScore = 0f;
                // Both long directions take the tick and release path. Single and double taps stop
                // after the begin note.
                if (lyricRoundInfo.opera == EKaraokeOpera.LongSingleDirection || lyricRoundInfo.opera == EKaraokeOpera.LongDoubleDirection)
                {
                    //计算中间按按节拍score
                    float fMidRankScore = GetRankRatio(ERoundRank.Perfect, lyricConfig);
                    float fMidNoteScore = lyricConfig.ConstantA * fMidRankScore * fOperScore;
                    // With 5 ticks this adds 5 × RatioC tick scores. With midRankCount 0 the loop
                    // below does not run and nothing is added.
                    fLongPressDurationScore = fMidNoteScore * lyricRoundInfo.midRankCount * lyricConfig.RatioC;
                    for (int i = 0; i < lyricRoundInfo.midRankCount; ++i)
                    {
                        // Every tick extends both streaks, even when the begin note reset them,
                        // and each tick earns bonuses on the tick score.
                        ++nComboCount;
                        ++nCPCount;
                        fRankComboScore += CalcComboScore(nComboCount, fMidNoteScore, lyricConfig);
                        fRankCPerfectScore += CalcCPScore(nCPCount, fMidNoteScore, lyricConfig);
                    }

                    //计算result
                    float fEndRankScore = GetRankRatio(lyricRoundInfo.endRank, lyricConfig);
                    // The release is scaled by endRank and RatioPressE only, without the direction
                    // ratio used at the begin.
                    fLongPressPressScore = lyricConfig.ConstantA * fEndRankScore * lyricConfig.RatioPressE;

                    // endRank is applied after the ticks. A Miss release resets the combo to 0,
                    // and a non-Perfect release resets the Perfect streak.
                    nComboCount = (lyricRoundInfo.endRank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                    nCPCount = (lyricRoundInfo.endRank == ERoundRank.Perfect ? (nCPCount + 1) : 0);

                    fRankComboScore += CalcComboScore(nComboCount, fLongPressPressScore, lyricConfig);
                    fRankCPerfectScore += CalcCPScore(nCPCount, fLongPressPressScore, lyricConfig);
                }

                float fBaseRatio = GetBaseRatio(eLevel, lyricConfig);
                float fComboRatio = GetComboRatio(eLevel, lyricConfig);
                float fCPRatio = GetCPRatio(eLevel, lyricConfig);
                // One banker's rounding at the end. A total of 10.5 gives 10, and 11.5 gives 12.
                lyricScore = (int)Math.Round((fBeginNoteScore + fLongPressDurationScore + fLongPressPressScore) * fBaseRatio + fRankComboScore * fComboRatio + fRankCPerfectScore * fCPRatio, 0);
            }
        }
        return lyricScore;
    }

    //计算combo可获得分数
    //nComboCount: 当前combo计数
    //fRankScore: 当前level下的分数
    //lyricConfig: 歌词分数配置
    static float CalcComboScore(int nComboCount, float fRankScore, KaraokeModeConfig lyricConfig)
    {
        float fComboScore = 0f;
        // Streak counts of 0 or 1 return no combo bonus.
        if (nComboCount > 1)
        {
            float fComboRatio = GetRangeRatio(nComboCount, lyricConfig.DictComboRange);
            fComboScore = fComboRatio * fRankScore;
        }
        return fComboScore;
    }

    //计算cp可获得分数
    //nCPCount: 当前CP计数
    //fRankScore: 当前level下的分数
    //lyricConfig: 歌词分数配置
    static float CalcCPScore(int nCPCount, float fRankScore, KaraokeModeConfig lyricConfig)
    {
        float fCPScore = 0f;
        // The Perfect-streak bonus likewise needs at least two Perfects in a row.
        if (nCPCount > 1)
        {
            float fCPRatio = GetRangeRatio(nCPCount, lyricConfig.DictCPerfectRange);
            fCPScore = fCPRatio * fRankScore;
        }
        return fCPScore;
    }

    //按难度获取分数比例系数
    //eLevel: 当前难度
    //lyricConfig: 歌词分数配置
    static float GetBaseRatio(EDifficulty eLevel, KaraokeModeConfig lyricConfig)
    {
        // A difficulty outside these cases keeps 0, which cancels the base score.
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = lyricConfig.RatioNormal;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = lyricConfig.RatioHard;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = lyricConfig.RatioEasy;
                }
                break;
        }
        return fRatio;
    }

    //获取combo比率系数
    static float GetComboRatio(EDifficulty eLevel, KaraokeModeConfig lyricConfig)
    {
        // This weights the combo bonus sum. An unlisted difficulty drops it by returning 0.
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = lyricConfig.RatioNM;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = lyricConfig.RatioHM;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = lyricConfig.RatioEM;
                }
                break;
        }
        return fRatio;
    }

    //获取P比率系数
    static float GetCPRatio(EDifficulty eLevel, KaraokeModeConfig lyricConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = lyricConfig.RatioNN;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = lyricConfig.RatioHN;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = lyricConfig.RatioEN;
                }
                break;
        }
        return fRatio;
    }

    //获取有效(P/Gj/G/gd)时分数比率
    static float GetRankRatio(ERoundRank eRank, KaraokeModeConfig lyricConfig)
    {
        // Any other rank value maps to 0, giving a note worth nothing.
        float fRatio = 0f;
        switch (eRank)
        {
            case ERoundRank.Perfect:
                {
                    fRatio = lyricConfig.ScalePerfect;
                }
                break;
            case ERoundRank.Great:
                {
                    fRatio = lyricConfig.ScaleGreat;
                }
                break;
            case ERoundRank.Good:
                {
                    fRatio = lyricConfig.ScaleGood;
                }
                break;
            case ERoundRank.Bad:
                {
                    fRatio = lyricConfig.ScaleBad;
                }
                break;
            case ERoundRank.Miss:
                {
                    fRatio = lyricConfig.ScaleMiss;
                }
                break;
        }
        return fRatio;
    }

    //获取opera分数比率
    static float GetOperRatio(EKaraokeOpera eOpera, KaraokeModeConfig lyricConfig)
    {
        // Each of the four operations has its own ratio; any other value scores 0.
        float fRatio = 0f;
        switch (eOpera)
        {
            case EKaraokeOpera.SingleDirection:
                {
                    fRatio = lyricConfig.RatioSClick;
                }
                break;
            case EKaraokeOpera.DoubleDirection:
                {
                    fRatio = lyricConfig.RatioDClick;
                }
                break;
            case EKaraokeOpera.LongSingleDirection:
                {
                    fRatio = lyricConfig.RatioSPressB;
                }
                break;
            case EKaraokeOpera.LongDoubleDirection:
                {
                    fRatio = lyricConfig.RatioDPressB;
                }
                break;
        }
        return fRatio;
    }

    //获取连击分数范围比率
    //nRangeCount: 分数范围区间
    //dicRangeRatio: 分数范围比率
    static float GetRangeRatio(int nRangeCount, Dictionary<int, float> dicRangeRatio)
    {
        // The first key, in enumeration order, that is at least the count picks the ratio, and a
        // count above every key gets 0. With entries added as 5→0.1 and 20→0.3, a count of 3 gives
        // 0.1 and a count of 21 gives 0. This relies on entries being enumerated in ascending key
        // order.
        float fRangeRatio = 0f;
        foreach (var pair in dicRangeRatio)
        {
            if (nRangeCount <= pair.Key)
            {
                fRangeRatio = pair.Value;
                break;
            }
        }
        return fRangeRatio;
    }
}
