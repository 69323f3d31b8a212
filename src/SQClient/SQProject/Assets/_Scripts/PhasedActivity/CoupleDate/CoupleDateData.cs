using StaticData;
using System;

/// <summary>
/// Plain holder for the couple-date invitation. There is no refresh or reset logic; callers set
/// every value.
/// </summary>
public class CoupleDateData
{
    public CoupleDateData()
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
    /// 邀请文字
    /// </summary>
    public string InviteWord { get; set; }

    /// <summary>
    /// 甜蜜约会动画状态
    /// </summary>
    public Protocols.EDateStatus Status { get; set; }

    /// <summary>
    /// 服装ID
    /// </summary>
    public int SelectClothesId { get; set; }
}
