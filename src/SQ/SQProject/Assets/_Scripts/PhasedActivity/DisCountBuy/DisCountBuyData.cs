/*
 * Tracks buy counts per id for the discount-buy activity and exposes the discount-buy static table
 * as an id-keyed dictionary. SetBuyTimesList installs the count map, and GetInfoById reads from
 * it.
 */
using System.Collections.Generic;
using StaticData;
using Protocols;

public class DiscountBuyData
{
    private Dictionary<int, int> m_DiscountBuyTimesList = new Dictionary<int, int>();

    public DiscountBuyData()
    {
    }

    /// <summary>
    /// 折扣购静态数据列表
    /// </summary>
    public Dictionary<int, DiscountBuyStaticData> DiscountBuyStaticDataDic
    {
        // Builds a new dictionary from static data on every read; on a duplicate id the first row
        // is kept and an error is logged.
        get
        {
            var dic = new Dictionary<int, DiscountBuyStaticData>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<DiscountBuyStaticData>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as DiscountBuyStaticData;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two DiscountBuyStaticData has same id !");
                    }
                }
            }
            return dic;
        }
    }

    /// <summary>
    /// 把各个购物次数信息保存下来
    /// </summary>
    /// <param name="dic"></param>
    public void SetBuyTimesList(Dictionary<int, int> dic)
    {
        // Keeps the caller's dictionary reference rather than a copy; with a null argument every
        // lookup returns 0.
        m_DiscountBuyTimesList = dic;
    }

    /// <summary>
    /// 根据ID获取相应的信息
    /// </summary>
    /// <param name="id">静态数据表中的EXCHANGE_ID</param>
    public int GetInfoById(int id)
    {
        int data = 0;
        if (m_DiscountBuyTimesList != null && m_DiscountBuyTimesList.ContainsKey(id))
        {
            m_DiscountBuyTimesList.TryGetValue(id, out data);
            // A missing id gives 0 without logging; a stored value of 0 or less also gives 0 but
            // logs an error. Example: with {5:3}, id 5 returns 3 and id 7 returns 0.
            if (data <= 0)
            {
                UnityEngine.Debug.LogError("DiscountBuyInfo is null");
                return 0;
            }
        }
        return data;
    }

    public void Clear()
    {
    }
}
