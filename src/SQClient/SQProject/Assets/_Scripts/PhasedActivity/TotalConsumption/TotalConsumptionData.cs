/*
 * Holds the total consumption activity's progress and reads the TotalConsumptionConf static table.
 * RefreshData stores the accumulated spend and the per-target status list. GetMaxLevelConsumption
 * scans every table row for the highest consumption threshold.
 */
using StaticData;
using System.Collections.Generic;

public class TotalConsumptionData {

    public TotalConsumptionData()
    {
    }

    /// <summary>
    /// 目标进度
    /// </summary>
    public List<Protocols.ACTIVITY_TARGET_STATUS_TYPE> TargetStatus { get; set; }

    /// <summary>
    /// 当前累计消费
    /// </summary>
    public int CurTotalConsumption { get; set; }

    /// <summary>
    /// 累计消费的静态数据
    /// </summary>
    public Dictionary<int, TotalConsumptionConf> TotalConsumptionDataDic
    {
        get
        {
            // A fresh dictionary is built on each read. Rows of other types are skipped, and on a
            // duplicate id the first row is kept and an error is logged.
            var dic = new Dictionary<int, TotalConsumptionConf>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<TotalConsumptionConf>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as TotalConsumptionConf;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two TotalConsumptionConf has same id !");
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
    public void RefreshData(Protocols.PlayerActivityTotalConsumptionStateNtf ntf)
    {
        CurTotalConsumption = ntf.totalConsumption;
        // The status list is kept by reference; Clear does not reset either field.
        TargetStatus = ntf.targetStatus;
    }

    /// <summary>
    /// 获取最大进度条长度
    /// </summary>
    public int GetMaxLevelConsumption()
    {
        // An empty table gives 0. Example: thresholds 200, 1000 and 600 give 1000.
        int max = 0;
        foreach (var data in TotalConsumptionDataDic)
        {
            if (data.Value.TotalConsumption > max)
            {
                max = data.Value.TotalConsumption;
            }
        }
        return max;
    }
}
