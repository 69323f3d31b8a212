/*
 * Holds the scratch-card pages of the puzzle activity, keyed by page number, and moves through
 * them in a ring. ReFreshData must run first, since the other members read ScrapeData. ChangeData
 * updates a single page, and NextData and PreData walk the key order with wraparound.
 */
using StaticData;
using System;
using System.Collections.Generic;
using System.Linq;

public class PuzzleActivityData {

    public PuzzleActivityData()
    {
    }

    /// <summary>
    /// 活动Id
    /// </summary>
    public int ActivityId { get; set; }

    /// <summary>
    /// 实物刮刮卡数据
    /// </summary>
    public Dictionary<int, Protocols.ScrapePageData> ScrapeData { get; set; }

    public void Clear()
    {
        ScrapeData.Clear();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="rsp"></param>
    public void ReFreshData(Protocols.PlayerActivityScrapeOpenUIRsp rsp)
    {
        ActivityId = rsp.activityId;
        // Stores the response's dictionary by reference.
        ScrapeData = rsp.scrapeData;
    }

    /// <summary>
    /// 改变
    /// </summary>
    /// <param name="page"></param>
    /// <param name="data"></param>
    public void ChangeData(int page, Protocols.ScrapePageData data)
    {
        var keyList = new List<int>(ScrapeData.Keys);
        // Only pages already present are replaced; an unknown page number is ignored, so this
        // method never adds pages.
        if (keyList.Contains(page))
        {
            ScrapeData[page] = data;
        }
    }

    /// <summary>
    /// 获取字典数量
    /// </summary>
    public int GetCount()
    {
        // Returns 0 before any data has been set.
        if (ScrapeData != null)
        {
            return ScrapeData.Count;
        }
        return 0;
    }

    /// <summary>
    /// 获取第一个页码
    /// </summary>
    public int FirstPage
    {
        get
        {
            // Needs at least one page; on an empty dictionary, indexing 0 throws.
            var keyList = new List<int>(ScrapeData.Keys);
            return keyList[0];
        }
    }

    /// <summary>
    /// 获取下一个页码
    /// </summary>
    /// <param name="page"></param>
    public int NextData(int page)
    {
        var keyList = new List<int>(ScrapeData.Keys);

        // Example with keys 3, 5, 8 in enumeration order: NextData(5) gives 8, NextData(8) wraps
        // to 3, and an unknown page such as 4 falls through to 3.
        for (int index = 0; index < keyList.Count; index++)
        {
            if (keyList[index] == page)
            {
                if (index + 1 < keyList.Count)
                {
                    return keyList[index + 1];
                }
                else
                {
                    return keyList[0];
                }
            }
        }
        return keyList[0];
    }

    /// <summary>
    /// 获取上一个页码
    /// </summary>
    /// <param name="page"></param>
    public int PreData(int page)
    {
        var keyList = new List<int>(ScrapeData.Keys);

        for (int index = 0; index < keyList.Count; index++)
        {
            if (keyList[index] == page)
            {
                // With the same keys, PreData(5) gives 3 and PreData(3) wraps to 8; an unknown
                // page again returns the first key.
                if (index - 1 >= 0)
                {
                    return keyList[index - 1];
                }
                else
                {
                    return keyList[keyList.Count - 1];
                }
            }
        }
        return keyList[0];
    }

    public Protocols.ScrapePageData GetDataByPage(int page)
    {
        // The page must exist; a missing key throws KeyNotFoundException.
        return ScrapeData[page];
    }
}
