/*
 * Scores one bubble-mode round using the config record with id 1, following the pattern of the
 * other modes. A begin-note score comes from the rank and operation scales, streak bonuses come
 * from range tables, and difficulty weights are applied before rounding. The long operations
 * differ. A long slip adds only a release score. A long click-down also scores each mid tick at
 * the begin note's own value, and extends the streaks only as far as the begin rank allows.
 * Counters arrive by value and are advanced locally in the order begin, mid ticks, release.
 */
using System;
using System.Collections.Generic;
using StaticData;
using Protocols;

public class OsuScoreAlgorithm
{
    //计算节拍模式的分数
    //eLevel: 计算模式: 普通模式计算系数、困难模式计算系数，简单模式计算系数
    //nComboCount: 节拍的连击计数
    //nCPCount: 节拍的P计数
    //osuRoundInfo: 节拍上报的音符状态信息
    public static int CalculateOsuScore(EDifficulty eLevel, int nComboCount, int nCPCount, BubbleModeRoundInfo osuRoundInfo)
    {
        int osuScore = 0;
        // Ranks ordered below Miss return 0. A Miss still yields a begin score at ScaleMiss.
        if (osuRoundInfo.rank >= ERoundRank.Miss)
        {
            //获取节拍元素分数配置
            BubbleModeConfig osuConfig = GlobalFunc.GetStaticDataById<BubbleModeConfig>(1);
            if (osuConfig != null)
            {
                //begin
                float fRankScore = GetRankRatio(osuRoundInfo.rank, osuConfig);
                float fOperScore = GetOperRatio(osuRoundInfo.opera, osuConfig);
                float fBeginNoteScore = osuConfig.ConstantA * fRankScore * fOperScore;

                // A hit above Miss extends the combo, and only a Perfect extends the Perfect
                // streak; otherwise each resets to 0.
                nComboCount = (osuRoundInfo.rank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                nCPCount = (osuRoundInfo.rank == ERoundRank.Perfect ? (nCPCount + 1) : 0);

                //seg1: combo and cp
                float fRankComboScore = CalcComboScore(nComboCount, fBeginNoteScore, osuConfig);
                float fRankCPerfectScore = CalcCPScore(nCPCount, fBeginNoteScore, osuConfig);

                //seg2: long press
                float fLongPressDurationScore = 0f;
                float fLongPressPressScore = 0f;
                // Long slips skip the tick section and score only the release. Short operations
                // skip both.
                if (osuRoundInfo.opera == EBubbleOpera.LongSlip || osuRoundInfo.opera == EBubbleOpera.LongClickDown)
                {
                    if (osuRoundInfo.opera == EBubbleOpera.LongClickDown)
                    {
                        //计算中间按按节拍score
                        fLongPressDurationScore = fBeginNoteScore * osuRoundInfo.midRankCount * osuConfig.RatioC;
                        //若是长按节拍 mid判定时认为全P
                        if (osuRoundInfo.rank == ERoundRank.Perfect)
                        {
                            // A Perfect begin lets every tick grow both streaks, with bonuses
                            // computed on the begin score.
                            for (int i = 0; i < osuRoundInfo.midRankCount; ++i)
                            {
                                ++nComboCount;
                                ++nCPCount;
                                fRankComboScore += CalcComboScore(nComboCount, fBeginNoteScore, osuConfig);
                                fRankCPerfectScore += CalcCPScore(nCPCount, fBeginNoteScore, osuConfig);
                            }
                        }
                        else
                        {
                            // Any non-Perfect begin keeps the Perfect streak at 0 through all
                            // ticks. A hit above Miss still lets the ticks grow the combo, so
                            // combo 5 after the begin with 3 ticks reaches 8.
                            nCPCount = 0;
                            if (osuRoundInfo.rank > ERoundRank.Miss)
                            {
                                for (int i = 0; i < osuRoundInfo.midRankCount; ++i)
                                {
                                    ++nComboCount;
                                    fRankComboScore += CalcComboScore(nComboCount, fBeginNoteScore, osuConfig);
                                }   
                            }
                            else
                            {
                                // A Miss begin keeps the combo at 0 through the ticks, and no tick
                                // bonuses are added.
                                nComboCount = 0;
                            }
                        }
                    }
                    
                    //计算result
                    float fEndRankScore = GetRankRatio(osuRoundInfo.endRank, osuConfig);
                    // Both long kinds use RatioPressE for the release rather than their begin
                    // operation ratio.
                    fLongPressPressScore = osuConfig.ConstantA * fEndRankScore * osuConfig.RatioPressE;

                    // The release is judged on endRank after the ticks. Passing CP 0 with a
                    // Perfect begin, 3 ticks and a Perfect release ends at CP 5.
                    nComboCount = (osuRoundInfo.endRank <= ERoundRank.Miss ? 0 : nComboCount + 1);
                    nCPCount = (osuRoundInfo.endRank == ERoundRank.Perfect ? (nCPCount + 1) : 0);

                    fRankComboScore += CalcComboScore(nComboCount, fLongPressPressScore, osuConfig);
                    fRankCPerfectScore += CalcCPScore(nCPCount, fLongPressPressScore, osuConfig);
                }
                float fBaseRatio = GetBaseRatio(eLevel, osuConfig);
                float fComboRatio = GetComboRatio(eLevel, osuConfig);
                float fCPRatio = GetCPRatio(eLevel, osuConfig);

                // Base scores, combo bonuses and Perfect-streak bonuses are each weighted by
                // difficulty, then rounded once with banker's rounding.
                float fTotalScore = (fBeginNoteScore + fLongPressDurationScore + fLongPressPressScore) * fBaseRatio;
                fTotalScore += fRankComboScore * fComboRatio;
                fTotalScore += fRankCPerfectScore * fCPRatio;
                osuScore = (int)Math.Round(fTotalScore, 0);
            }
        }
        return osuScore;
    }

    //计算combo可获得分数
    //nComboCount: 当前combo计数
    //fRankScore: 当前level下的分数
    //osuConfig: 节拍分数配置
    static float CalcComboScore(int nComboCount, float fRankScore, BubbleModeConfig osuConfig)
    {
        float fComboScore = 0f;
        // Counts of 0 or 1 give no bonus, so a streak pays from its second note.
        if (nComboCount > 1)
        {
            float fComboRatio = GetRangeRatio(nComboCount, osuConfig.DictComboRange);
            fComboScore = fComboRatio * fRankScore;
        }
        return fComboScore;
    }

    //计算cp可获得分数
    //nCPCount: 当前CP计数
    //fRankScore: 当前level下的分数
    //osuConfig: 节拍分数配置
    static float CalcCPScore(int nCPCount, float fRankScore, BubbleModeConfig osuConfig)
    {
        float fCPScore = 0f;
        if (nCPCount > 1)
        {
            float fCPRatio = GetRangeRatio(nCPCount, osuConfig.DictCPerfectRange);
            fCPScore = fCPRatio * fRankScore;
        }
        return fCPScore;
    }

    //按难度获取分数比例系数
    //eLevel: 当前难度
    //osuConfig: 节拍分数配置
    static float GetBaseRatio(EDifficulty eLevel, BubbleModeConfig osuConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = osuConfig.RatioNormal;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = osuConfig.RatioHard;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = osuConfig.RatioEasy;
                }
                break;
        }
        return fRatio;
    }

    //获取combo比率系数
    static float GetComboRatio(EDifficulty eLevel, BubbleModeConfig osuConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = osuConfig.RatioNM;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = osuConfig.RatioHM;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = osuConfig.RatioEM;
                }
                break;
        }
        return fRatio;
    }

    //获取P比率系数
    static float GetCPRatio(EDifficulty eLevel, BubbleModeConfig osuConfig)
    {
        float fRatio = 0f;
        switch (eLevel)
        {
            case EDifficulty.Normal:
                {
                    fRatio = osuConfig.RatioNN;
                }
                break;
            case EDifficulty.Hard:
                {
                    fRatio = osuConfig.RatioHN;
                }
                break;
            case EDifficulty.Easy:
                {
                    fRatio = osuConfig.RatioEN;
                }
                break;
        }
        return fRatio;
    }

    //获取有效(P/Gj/G/gd)时分数比率
    static float GetRankRatio(ERoundRank eRank, BubbleModeConfig osuConfig)
    {
        float fRatio = 0f;
        switch (eRank)
        {
            case ERoundRank.Perfect:
                {
                    fRatio = osuConfig.ScalePerfect;
                }
                break;
            case ERoundRank.Great:
                {
                    fRatio = osuConfig.ScaleGreat;
                }
                break;
            case ERoundRank.Good:
                {
                    fRatio = osuConfig.ScaleGood;
                }
                break;
            case ERoundRank.Bad:
                {
                    fRatio = osuConfig.ScaleBad;
                }
                break;
            case ERoundRank.Miss:
                {
                    fRatio = osuConfig.ScaleMiss;
                }
                break;
        }
        return fRatio;
    }

    //获取opera分数比率
    static float GetOperRatio(EBubbleOpera eOpera, BubbleModeConfig osuConfig)
    {
        // Five operation kinds have ratios; any other value gives 0 and zeroes the begin score.
        float fRatio = 0f;
        switch (eOpera)
        {
            case EBubbleOpera.SingleHit:
                {
                    fRatio = osuConfig.RatioSClick;
                }
                break;
            case EBubbleOpera.MultiHit:
                {
                    fRatio = osuConfig.RatioMClick;
                }
                break;
            case EBubbleOpera.ShortSlip:
                {
                    fRatio = osuConfig.RatioSSlide;
                }
                break;
            case EBubbleOpera.LongSlip:
                {
                    fRatio = osuConfig.RatioLSlideB;
                }
                break;
            case EBubbleOpera.LongClickDown:
                {
                    fRatio = osuConfig.RatioPressB;
                }
                break;
        }
        return fRatio;
    }

    /// <summary>
    /// Picks the value of the first entry, in enumeration order, whose key is at least the count; a
    /// count above every key gives 0. With entries added as 10→0.1 and 30→0.2, a count of 11 gives
    /// 0.2. This relies on entries being enumerated in ascending key order.
    /// </summary>
    static float GetRangeRatio(int nRangeCount, Dictionary<int, float> dicRangeRatio)
    {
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
