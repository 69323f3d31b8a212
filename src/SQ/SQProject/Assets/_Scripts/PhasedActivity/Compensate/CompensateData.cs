/*
 * Holds compensation state: a list of compensation ids and, for each activity id, a CompensateInfo
 * built from the server's open-UI response. UpdateCompensateList replaces the id list, and
 * AddCompensateData inserts or overwrites one activity's entry. Lookups go through
 * HasTheCompensate, and Clear empties both stores.
 */
using System.Collections.Generic;

public class CompensateData
{
    readonly List<int> m_CompensateList = new List<int>();

    public CompensateData() { }

    private Dictionary<int, CompensateInfo> m_AcitivityCompensateDataDic = new Dictionary<int, CompensateInfo>();

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes this object's state.
    /// </summary>
    public List<int> GetCompensateList()
    {
        return m_CompensateList;
    }

    /// <summary>
    /// 更新补偿ID列表
    /// </summary>
    /// <param name="list"></param>
    public void UpdateCompensateList(List<int> list)
    {
        // The list is cleared and refilled in place, so references already handed out by
        // GetCompensateList see the new ids.
        m_CompensateList.Clear();
        m_CompensateList.AddRange(list);
    }

    /// <summary>
    /// 添加某个活动的补偿数据
    /// </summary>
    /// <param name="data"></param>
    public void AddCompensateData(Protocols.PlayerActivityCompensateOpenUIRsp data)
    {
        var info = new CompensateInfo();
        info.SerializeInfo(data);

        // A later response for the same activity replaces the earlier entry, so each activity
        // holds at most one CompensateInfo.
        if (HasTheCompensate(data.activityId))
        {
            m_AcitivityCompensateDataDic[data.activityId] = info;
        }
        else
        {
            m_AcitivityCompensateDataDic.Add(data.activityId, info);
        }
    }

    public CompensateInfo GetCompensateDataById(int activityId)
    {
        if (HasTheCompensate(activityId))
        {
            return m_AcitivityCompensateDataDic[activityId];
        }
        else
        {
            // A missing id logs an error and returns a default struct: Id and ActivityId are 0 and
            // all strings are null.
            UnityEngine.Debug.LogError("m_AcitivityCompensateDataDic do not have the activityid:" + activityId);
            return new CompensateInfo();
        }
    }

    /// <summary>
    /// 判断是否有这个ID的补偿
    /// </summary>
    /// <param name="activityId"></param>
    /// <returns></returns>
    public bool HasTheCompensate(int activityId)
    {
        return m_AcitivityCompensateDataDic.ContainsKey(activityId);
    }

    public void Clear()
    {
        m_CompensateList.Clear();
        m_AcitivityCompensateDataDic.Clear();
    }
}
