/*
 * Scores one beat-tap round using the config record with id 1. A begin-note score comes from the
 * rank and operation scales; a long press also adds a score for each mid tick and one for the
 * release. The combo and consecutive-Perfect counts are advanced locally as each part is judged.
 * Each part then goes through CalcComboScore and CalcCPScore, which look up a bonus fraction by
 * streak length in the config's range tables through GetRangeRatio. The sums are weighted by
 * per-difficulty ratios and rounded. Counters are passed by value, so the caller supplies the
 * streaks from before this round and keeps its own copies.
 */
using System;
using System.Collections.Generic;
using StaticData;
using Protocols;

public class BeatupScoreAlgorithm
{
    //计算打拍模式的分数
    //eLevel: 计算模式: 普通模式计算系数、困难模式计算系数，简单模式计算系数
    //nComboCount: 打拍的连击计数
    //nCPCount: 打拍的P计数
    //beatupRoundInfo: 打拍上报的音符状态信息
    public static int CalculateBeatupScore(EDifficulty eLevel, int nComboCount, int nCPCount, BeatupModeRoundInfo beatupRoundInfo)
    {
        int beatupScore = 0;
        // A rank below Miss scores 0. Miss still earns ScaleMiss times the operation ratio, but it
        // breaks both streaks below.
        if (beatupRoundInfo.rank >= ERoundRank.Miss)
        {
            //获取打拍元素分数配置
            BeatupModeConfig beatupConfig = GlobalFunc.GetStaticDataById<BeatupModeConfig>(1);
            if (beatupConfig != null)
            {
                //begin
                float fRankScore = GetRankRatio(beatupRoundInfo.rank, beatupConfig);
                float fOperScore = GetOperRatio(beatupRoundInfo.opera, beatupConfig);
                float fBeginNoteScore = beatupConfig.ConstantA * fRankScore * fOperScore;

                // Miss or worse resets the combo to 0, and any non-Perfect resets the Perfect
                // streak. For example, passing combo 4 and CP 4 with a Great gives combo 5 and CP
                // 0.
                nComboCount = (beatupRoundInfo.rank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                nCPCount = (beatupRoundInfo.rank == ERoundRank.Perfect ? (nCPCount + 1) : 0);

                //seg1: combo and cp
                float fRankComboScore = CalcComboScore(nComboCount, fBeginNoteScore, beatupConfig);
                float fRankCPerfectScore = CalcCPScore(nCPCount, fBeginNoteScore, beatupConfig);
                
                //seg2: long press
                float fLongPressDurationScore = 0f;
                float fLongPressPressScore = 0f;
                if (beatupRoundInfo.opera == EBeatupOpera.LongPress)
                {
                    //计算中间按按节拍score
                    float fMidRankScore = GetRankRatio(ERoundRank.Perfect, beatupConfig);
                    float fMidNoteScore = beatupConfig.ConstantA * fMidRankScore * fOperScore;
                    // The duration score is linear in the tick count: 4 ticks give 4 × RatioC
                    // mid-note scores, and 0 ticks give 0 and skip the loop.
                    fLongPressDurationScore = fMidNoteScore * beatupRoundInfo.midRankCount * beatupConfig.RatioC;
                    for (int i = 0; i < beatupRoundInfo.midRankCount; ++i)
                    {
                        // Each tick extends both streaks even after a broken begin note. A Great
                        // begin (CP 0) followed by 3 ticks leaves CP at 3 before the release.
                        ++nComboCount;
                        ++nCPCount;
                        fRankComboScore += CalcComboScore(nComboCount, fMidNoteScore, beatupConfig);
                        fRankCPerfectScore += CalcCPScore(nCPCount, fMidNoteScore, beatupConfig);
                    }

                    //计算result
                    float fEndRankScore = GetRankRatio(beatupRoundInfo.endRank, beatupConfig);
                    // The release score drops the operation ratio, uses RatioPressE instead, and
                    // is scaled by the end rank.
                    fLongPressPressScore = beatupConfig.ConstantA * fEndRankScore * beatupConfig.RatioPressE;

                    // The release is judged like a begin note, so a Miss release zeroes a combo
                    // that the ticks had just built up.
                    nComboCount = (beatupRoundInfo.endRank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                    nCPCount = (beatupRoundInfo.endRank == ERoundRank.Perfect ? (nCPCount + 1) : 0);
                    
                    fRankComboScore += CalcComboScore(nComboCount, fLongPressPressScore, beatupConfig);
                    fRankCPerfectScore += CalcCPScore(nCPCount, fLongPressPressScore, beatupConfig);
                }

                float fBaseRatio = GetBaseRatio(eLevel, beatupConfig);
                float fComboRatio = GetComboRatio(eLevel, beatupConfig);
                float fCPRatio = GetCPRatio(eLevel, beatupConfig);
                // Base scores, combo bonuses and Perfect-streak bonuses are each weighted by
                // difficulty, then rounded once with banker's rounding.
                beatupScore = (int)Math.Round((fBeginNoteScore + fLongPressDurationScore + fLongPressPressScore) * fBaseRatio + fRankComboScore * fComboRatio + fRankCPerfectScore * fCPRatio, 0);
            }
        }
        return beatupScore;
    }

    //计算combo可获得分数
    //nComboCount: 当前combo计数
    //fRankScore: 当前level下的分数
    //beatupConfig: 打拍分数配置
    static float CalcComboScore(int nComboCount, float fRankScore, BeatupModeConfig beatupConfig)
    {
        float fComboScore = 0f;
        // A count of 0 or 1 gives no bonus, so a streak pays from its second note on.
        if (nComboCount > 1)
        {
            float fComboRatio = GetRangeRatio(nComboCount, beatupConfig.DictComboRange);
            fComboScore = fComboRatio * fRankScore; 
        }
        return fComboScore;
    }

    //计算cp可获得分数
    //nCPCount: 当前CP计数
    //fRankScore: 当前level下的分数
    //beatupConfig: 打拍分数配置
    static float CalcCPScore(int nCPCount, float fRankScore, BeatupModeConfig beatupConfig)
    {
        float fCPScore = 0f;
        // This uses the same threshold as the combo bonus but reads from the Perfect-streak range
        // table.
        if (nCPCount > 1)
        {
            float fCPRatio = GetRangeRatio(nCPCount, beatupConfig.DictCPerfectRange);
            fCPScore = fCPRatio * fRankScore;
        }
        return fCPScore;
    }

    //按难度获取分数比例系数
    //eLevel: 当前难度
    //beatupConfig: 打拍分数配置
    static float GetBaseRatio(EDifficulty eLevel, BeatupModeConfig beatupConfig)
    {
        // An unlisted difficulty keeps 0, which removes the base part of the score.
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = beatupConfig.RatioNormal;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = beatupConfig.RatioHard;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = beatupConfig.RatioEasy;
                }
                break;
        }
        return fRatio;
    }

    //获取combo比率系数
    static float GetComboRatio(EDifficulty eLevel, BeatupModeConfig beatupConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = beatupConfig.RatioNM;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = beatupConfig.RatioHM;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = beatupConfig.RatioEM;
                }
                break;
        }
        return fRatio;
    }

    //获取P比率系数
    static float GetCPRatio(EDifficulty eLevel, BeatupModeConfig beatupConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = beatupConfig.RatioNN;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = beatupConfig.RatioHN;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = beatupConfig.RatioEN;
                }
                break;
        }
        return fRatio;
    }

    //获取有效(P/Gj/G/gd)时分数比率
    static float GetRankRatio(ERoundRank eRank, BeatupModeConfig beatupConfig)
    {
        float fRatio = 0f;
        switch (eRank)
        {
            case ERoundRank.Perfect:
                {
                    fRatio = beatupConfig.ScalePerfect;
                }
                break;
            case ERoundRank.Great:
                {
                    fRatio = beatupConfig.ScaleGreat;
                }
                break;
            case ERoundRank.Good:
                {
                    fRatio = beatupConfig.ScaleGood;
                }
                break;
            case ERoundRank.Bad:
                {
                    fRatio = beatupConfig.ScaleBad;
                }
                break;
            case ERoundRank.Miss:
                {
                    fRatio = beatupConfig.ScaleMiss;
                }
                break;
        }
        return fRatio;
    }

    //获取opera分数比率
    static float GetOperRatio(EBeatupOpera eOpera, BeatupModeConfig beatupConfig)
    {
        // Operation kinds other than click and long press give 0, which zeroes that note's begin
        // and mid scores.
        float fRatio = 0f;
        switch (eOpera)
        {
            case EBeatupOpera.SingleClick:
                {
                    fRatio = beatupConfig.RatioClick;
                }
                break;
            case EBeatupOpera.LongPress:
                {
                    fRatio = beatupConfig.RatioPressB;
                }
                break;
        }
        return fRatio;
    }

    /// <summary>
    /// Returns the value of the first entry, in enumeration order, whose key is at least the count,
    /// so the keys act as ascending upper bounds. With entries added as 10→0.1, 30→0.2, 50→0.3, a
    /// count of 12 gives 0.2 and a count of 60 gives 0. The result relies on entries being
    /// enumerated in ascending key order.
    /// </summary>
    static float GetRangeRatio(int nRangeCount, Dictionary<int, float> dicRangeRatio)
    {
        float fRangeRatio = 0f;
        foreach(var pair in dicRangeRatio)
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
