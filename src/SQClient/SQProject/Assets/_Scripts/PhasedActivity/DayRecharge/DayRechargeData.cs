/*
 * Holds the single-day recharge activity's progress and its DayRechargeConf static table.
 * RefreshData stores today's total and a status map keyed by target id. GetMaxLevelRecharge looks
 * up each of those ids through GetConfigById to find the largest threshold.
 */
using StaticData;
using System.Collections.Generic;

public class DayRechargeData {

    public DayRechargeData()
    {
    }

    /// <summary>
    /// 目标进度
    /// </summary>
    public Dictionary<int, Protocols.ACTIVITY_TARGET_STATUS_TYPE> TargetStatus { get; set; }

    /// <summary>
    /// 当日充值进度
    /// </summary>
    public int CurDayRecharge { get; set; }

    /// <summary>
    /// 单日充值的静态数据
    /// </summary>
    public Dictionary<int, DayRechargeConf> DayRechargeStaticDataDic
    {
        get
        {
            // Rebuilt on every read, so each GetConfigById call, and so each step of
            // GetMaxLevelRecharge, builds the whole table again.
            var dic = new Dictionary<int, DayRechargeConf>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<DayRechargeConf>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as DayRechargeConf;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two DayRechargeConf has same id !");
                    }
                }
            }
            return dic;
        }
    }

    public void Clear()
    {
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="ntf"></param>
    public void RefreshData(Protocols.PlayerActivityDayRechargeStateNtf ntf)
    {
        CurDayRecharge = ntf.totalRecharge;
        // The status map is kept by reference; its keys are the target ids that
        // GetMaxLevelRecharge uses as config ids.
        TargetStatus = ntf.targetStatus;
    }

    /// <summary>
    /// 获取最大进度条长度
    /// </summary>
    public int GetMaxLevelRecharge()
    {
        int max = 0;
        // Only targets listed in TargetStatus count, not every row of the table. Example: status
        // keys 1 and 2 with thresholds 60 and 300 give 300.
        foreach (var data in TargetStatus)
        {
            var temp = GetConfigById(data.Key);
            if (temp.TotalRecharge > max)
            {
                max = temp.TotalRecharge;
            }
        }
        return max;
    }

    public DayRechargeConf GetConfigById(int id)
    {
        // Scans the freshly built dictionary linearly for a matching key.
        var fit = DayRechargeStaticDataDic.GetEnumerator();
        while (fit.MoveNext())
        {
            var current = fit.Current;
            if (current.Key == id)
            {
                return current.Value;
            }
        }
        // An id that is absent from the table returns null.
        return null;
    }
}
