using System;
using System.Collections.Generic;

/// <summary>
/// Plain holder for the star-light dance state. All values are assigned by callers, and Clear
/// resets nothing.
/// </summary>
public class StarDanceData
{
    public StarDanceData()
    {

    }

    /// <summary>
    /// 邀请开始时间
    /// </summary>
    public DateTime BeginTime { get; set; }

    /// <summary>
    /// 邀请结束时间
    /// </summary>
    public DateTime EndTime { get; set; }

    /// <summary>
    /// 点亮信息
    /// </summary>
    public List<Protocols.StarLightBottleInfo> Bottles { get; set; }

    /// <summary>
    /// 已点亮星光
    /// </summary>
    public int CurStarLight { get; set; }
    
    /// <summary>
    /// 最大可点亮星光
    /// </summary>
    public int MaxStarLight { get; set; }

    /// <summary>
    /// 当前引力值
    /// </summary>
    public int CurGravitation { get; set; }

    /// <summary>
    /// 恒星变为空星的时间
    /// </summary>
    public DateTime StarEmptyTime { get; set; }

    public void Clear()
    {
        
    }
}
