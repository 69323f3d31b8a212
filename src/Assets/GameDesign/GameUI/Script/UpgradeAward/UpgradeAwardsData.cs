/*
 * A singleton, created on first use, that reads level-up reward configs from static data keyed by
 * level. Each reward list joins the items for the given sex with the config's resource rewards;
 * the VIP variants read the VIP columns. The Next variants first find the smallest configured
 * level above the given one. A packed description string is parsed into typed entries.
 * ForceDisplay is a one-shot flag, and NetError is a plain flag for other code to set and read.
 */
using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class UpgradeAwardsData
{
    /// <summary>
    /// Created on the first read of Instance and kept from then on.
    /// </summary>
    private static UpgradeAwardsData s_Instance;

    private bool m_ForceDisplay;

    public static UpgradeAwardsData Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UpgradeAwardsData();
            }
            return s_Instance;
        }
    }

    // A pending display is shown once: reading it hands it over.
    public bool ForceDisplay
    {
        get
        {
            bool forceDisplay = m_ForceDisplay;
            m_ForceDisplay = false;
            return forceDisplay;
        }
        set { m_ForceDisplay = value; }
    }

    public bool NetError { get; set; }

    public bool IsExistLevel(int level)
    {
        return GetConf(level) != null;
    }

    public int GetNextLevel(int level)
    {
        // 0 stands for "no higher level configured". The Next reward methods then look up level 0.
        int nextLevel = 0;
        foreach (LevelUpRewardConf conf in StaticDataVisitor.Instance.GetDataEnumerator<LevelUpRewardConf>())
        {
            // This keeps the smallest level above the given one. With configs at 5, 10 and 20:
            // level 7 gives 10, level 10 gives 20, and level 20 gives 0.
            if (conf != null && conf.Level > level && (nextLevel == 0 || conf.Level < nextLevel))
            {
                nextLevel = conf.Level;
            }
        }
        return nextLevel;
    }

    public List<GameItemBase> GetCommonRewards(int level, ESex sex)
    {
        LevelUpRewardConf conf = GetConf(level);
        if (conf == null)
        {
            return null;
        }
        // Returns null for an unconfigured level, so callers must check before using the list.
        return GetRewards(conf.MaleRewardItem, conf.FemaleRewardItem, conf.ResourceReward, sex);
    }

    public List<GameItemBase> GetNextCommonRewards(int level, ESex sex)
    {
        return GetCommonRewards(GetNextLevel(level), sex);
    }

    public List<GameItemBase> GetVipRewards(int level, ESex sex)
    {
        LevelUpRewardConf conf = GetConf(level);
        if (conf == null)
        {
            return null;
        }
        return GetRewards(conf.VipMaleRewardItem, conf.VipFemaleRewardItem, conf.VipResourceReward, sex);
    }

    public List<GameItemBase> GetNextVipRewards(int level, ESex sex)
    {
        return GetVipRewards(GetNextLevel(level), sex);
    }

    // LevelDesc: "type,title,content|..." with type an EUpgradeDescType value.
    public List<UpgradeLevelDescInfo> GetDescInfoListByLevel(int level)
    {
        LevelUpRewardConf conf = GetConf(level);
        if (conf == null || string.IsNullOrEmpty(conf.LevelDesc))
        {
            return null;
        }
        List<UpgradeLevelDescInfo> infoList = new List<UpgradeLevelDescInfo>();
        string[] entries = conf.LevelDesc.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < entries.Length; i++)
        {
            // The limit of 3 lets the content hold commas. For example, "2,Guild,Join, then
            // donate" gives Guild, "Guild" and "Join, then donate". Entries with fewer than three
            // fields, or a non-numeric type, are skipped.
            string[] fields = entries[i].Split(new char[] { ',' }, 3);
            int descType;
            if (fields.Length == 3 && int.TryParse(fields[0], out descType))
            {
                UpgradeLevelDescInfo info = new UpgradeLevelDescInfo();
                info.DescType = (EUpgradeDescType)descType;
                info.Title = fields[1];
                info.Content = fields[2];
                infoList.Add(info);
            }
        }
        return infoList;
    }

    private LevelUpRewardConf GetConf(int level)
    {
        return StaticDataVisitor.Instance.GetDataById<LevelUpRewardConf>(level);
    }

    private List<GameItemBase> GetRewards(string maleItems, string femaleItems, string resources, ESex sex)
    {
        List<GameItemBase> rewards = RewardItem.CreateAndFill(maleItems, femaleItems).GetRewardItems(sex);
        // The resource string is passed for both sexes, so every player gets the same resources.
        // They are appended after the items for the player's sex.
        rewards.AddRange(RewardItem.CreateAndFill(resources, resources).GetRewardItems(sex));
        return rewards;
    }
}
