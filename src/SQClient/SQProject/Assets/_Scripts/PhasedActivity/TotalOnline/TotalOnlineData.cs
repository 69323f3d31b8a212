/*
 * Stores the total online activity's state from the server and exposes its TotalOnlineConf static
 * table as an id-keyed dictionary. RefreshData is the only writer of the accumulated seconds, the
 * per-target status list and the open flag, and Clear leaves them unchanged.
 */
using StaticData;
using System.Collections.Generic;

public class TotalOnlineData {

    public TotalOnlineData()
    {
    }

    /// <summary>
    /// 目标进度
    /// </summary>
    public List<Protocols.ACTIVITY_TARGET_STATUS_TYPE> TargetStatus { get; set; }

    /// <summary>
    /// 当前累计在线秒数
    /// </summary>
    public int CurTotalOnlineSeconds { get; set; }

    /// <summary>
    /// 是否在开启期间
    /// </summary>
    public bool IsOpening { get; set; }

    /// <summary>
    /// 累计在线的静态数据
    /// </summary>
    public Dictionary<int,TotalOnlineConf> TotalOnlineDataDic
    {
        get
        {
            // Each access makes a full pass over the static table into a new dictionary; on a
            // duplicate id the first row is kept and an error is logged.
            var dic = new Dictionary<int, TotalOnlineConf>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<TotalOnlineConf>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as TotalOnlineConf;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two TotalOnlineConf has same id !");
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
    public void RefreshData(Protocols.PlayerActivityTotalOnlineStateNtf ntf)
    {
        CurTotalOnlineSeconds = ntf.totalOnlineSeconds;
        // The status list is kept by reference rather than copied.
        TargetStatus = ntf.targetStatus;
        IsOpening = ntf.isOpening;
    }
}
