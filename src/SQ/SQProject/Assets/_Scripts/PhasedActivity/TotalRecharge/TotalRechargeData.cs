/*
 * Holds the total recharge activity's progress from the server and reads its TotalRechargeConf
 * static table. RefreshData stores the running total and the per-target status list.
 * GetMaxLevelRecharge scans the table for the largest recharge threshold.
 */
using StaticData;
using System.Collections.Generic;

public class TotalRechargeData {

    public TotalRechargeData()
    {
    }

    /// <summary>
    /// 目标进度
    /// </summary>
    public List<Protocols.ACTIVITY_TARGET_STATUS_TYPE> TargetStatus { get; set; }

    /// <summary>
    /// 当前累计充值
    /// </summary>
    public int CurTotalRecharge { get; set; }

    /// <summary>
    /// 累计充值的静态数据
    /// </summary>
    public Dictionary<int, TotalRechargeConf> TotalRechargeStaticDataDic
    {
        get
        {
            // A new dictionary is built on every read. Rows that are not TotalRechargeConf are
            // skipped, and on a duplicate id the first row is kept and an error is logged.
            var dic = new Dictionary<int, TotalRechargeConf>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<TotalRechargeConf>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as TotalRechargeConf;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two TotalRechargeConf has same id !");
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
    public void RefreshData(Protocols.PlayerActivityTotalRechargeStateNtf ntf)
    {
        CurTotalRecharge = ntf.totalRecharge;
        // The status list is kept by reference.
        TargetStatus = ntf.targetStatus;
    }

    /// <summary>
    /// 获取最大进度条长度
    /// </summary>
    public int GetMaxLevelRecharge()
    {
        // Because max starts at 0, an empty table, or one holding only non-positive thresholds,
        // gives 0. Example: thresholds 100, 500 and 300 give 500.
        int max = 0;
        foreach (var data in TotalRechargeStaticDataDic)
        {
            if (data.Value.TotalRecharge > max)
            {
                max = data.Value.TotalRecharge;
            }
        }
        return max;
    }
}
