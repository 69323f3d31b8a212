/*
 * Tracks the remaining exchange counts per exchange id for the exchange shop, plus the current
 * shop currency amount. It exposes the ItemExchangeStaticData table as an id-keyed dictionary.
 * SetExchangeTimesList merges server counts into the stored map, and GetTimesById reads them back.
 */
using StaticData;
using System.Collections.Generic;

public class ExchangeData
{
    /// <summary>
    /// 兑换物资的静态数据列表
    /// </summary>
    public Dictionary<int, ItemExchangeStaticData> ExchangeStaticDataDic
    {
        get
        {
            // A new dictionary is built on each read; on a duplicate id the first row is kept and
            // an error is logged.
            var dic = new Dictionary<int, ItemExchangeStaticData>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<ItemExchangeStaticData>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as ItemExchangeStaticData;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two GoodsExchangeConf has same id !");
                    }
                }
            }
            return dic;
        }
    }

    /// <summary>
    /// Remaining counts per id; the map starts empty and is set to null by Clear.
    /// </summary>
    private Dictionary<int, int> m_ExchangeTimesList = new Dictionary<int, int>();
    public ExchangeData()
    {
    }

    /// <summary>
    /// 当前物资数目(本UI的货币)
    /// </summary>
    public int CurrencyExchangeProps { get; set; }

    /// <summary>
    /// 把各个兑换次数信息保存下来
    /// </summary>
    /// <param name="dic"></param>
    public void SetExchangeTimesList(Dictionary<int, int> dic)
    {
        // A null argument changes nothing.
        if (dic != null)
        {
            foreach (var data in dic)
            {
                // This merges rather than replaces: ids in the argument overwrite or add entries,
                // and ids absent from it keep their old counts. Example: stored {1:2, 2:5} merged
                // with {2:0, 3:4} gives {1:2, 2:0, 3:4}.
                if (m_ExchangeTimesList.ContainsKey(data.Key))
                {
                    m_ExchangeTimesList[data.Key] = data.Value;
                }
                else
                {
                    m_ExchangeTimesList.Add(data.Key, data.Value);
                }
            }
        }
    }

    /// <summary>
    /// 根据ID获取剩余兑换次数
    /// </summary>
    /// <param name="id">静态数据表中的EXCHANGE_ID</param>
    public int GetTimesById(int id)
    {
        int data = 0;
        if (m_ExchangeTimesList != null && m_ExchangeTimesList.ContainsKey(id))
        {
            m_ExchangeTimesList.TryGetValue(id, out data);
            // A negative count is reported as 0; an unknown id, or a map that Clear has set to
            // null, also returns 0.
            if (data <= 0)
            {
                data = 0;
            }
        }
        return data;
    }

    public void Clear()
    {
        if (m_ExchangeTimesList != null)
        {
            m_ExchangeTimesList.Clear();
            m_ExchangeTimesList = null;
        }
    }
}
