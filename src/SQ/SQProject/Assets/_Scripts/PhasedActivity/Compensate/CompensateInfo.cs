/// <summary>
/// 补偿活动数据类
/// </summary>
public struct CompensateInfo
{
    /// <summary>
    /// Id and the reward strings come from the config row; ActivityId and Description come from the
    /// response itself.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// 补偿id(必包含的)
    /// </summary>
    public int ActivityId { get; set; }

    /// <summary>
    /// 男奖励物品(物品ID_数量)
    /// </summary>
    public string MaleRewardItem { get; set; }

    /// <summary>
    /// 女奖励物品(物品ID_数量)
    /// </summary>
    public string FemaleRewardItem { get; set; }

    /// <summary>
    /// 奖励的资源(物品ID_数量，无奖励配空字符串)
    /// </summary>
    public string RewardResource { get; set; }

    /// <summary>
    /// 活动说明UI
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 反序列化数据
    /// </summary>
    /// <param name="data"></param>
    public void SerializeInfo(Protocols.PlayerActivityCompensateOpenUIRsp data)
    {
        // This is a struct, so a copy returned by GetCompensateDataById is independent; changing
        // it leaves the cached entry as it was.
        Id = data.conf.Id;
        ActivityId = data.activityId;
        MaleRewardItem = data.conf.MaleRewardItem;
        FemaleRewardItem = data.conf.FemaleRewardItem;
        RewardResource = data.conf.RewardResource;
        Description = data.Description;
    }
}
