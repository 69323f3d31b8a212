/*
 * Item exchange activity page. ShowView stores the activity id and calls Refresh, which activates
 * the page, writes the description and time range, and passes the exchange table to InitUI. InitUI
 * keeps a pool of ExchangeInfo cells under m_LayOutGroup: it hides them all, then reuses or
 * instantiates one cell for each table entry and initialises it. BackToTop scrolls the list back
 * to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物品兑换
/// </summary>
public class ExchangeActivity : ActivityDetailBase
{
    [SerializeField]
    private GameObject m_LayOutGroup;
    [SerializeField]
    private GameObject m_ActivityItemPre;

    [SerializeField]
    private UnityEngine.UI.Text m_ActivityDescription;
    [SerializeField]
    private UnityEngine.UI.Text m_Time;
    [SerializeField]
    private RectTransform m_ScorllRectCotent;
    [SerializeField]
    private RectTransform m_ScrollContent;

    private int m_ActivityId;

    public override void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public override void ShowView(int activtiyId)
    {
        m_ActivityId = activtiyId;
        Refresh();
    }

    /// <summary>
    /// Sets the content's y to 0 and zeroes the parent ScrollRect's velocity so that leftover
    /// scrolling does not move it off the top.
    /// </summary>
    public override void BackToTop()
    {
        Vector3 pos = m_ScrollContent.anchoredPosition3D;
        pos.y = 0;
        m_ScrollContent.anchoredPosition3D = pos;
        Transform trans = m_ScrollContent.transform.transform;
        ScrollRect scrollRect = trans.GetComponentInParent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Cells follow the order of itemList.Keys. With 3 pooled cells and 5 entries, cells 0 to 2 are
    /// reused and two new cells are created; with 5 cells and 3 entries, cells 3 and 4 stay hidden.
    /// </summary>
    public void InitUI(Dictionary<int, StaticData.ItemExchangeStaticData> itemList)
    {
        // All cells are hidden first, so cells left over from a longer earlier list do not show.
        for (int i = 0; i < m_ExchangeInfoList.Count; i++)
        {
            m_ExchangeInfoList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            ExchangeInfo commonItemCell;
            if (i < m_ExchangeInfoList.Count)
            {
                List<int> keyList = new List<int>(itemList.Keys);
                StaticData.ItemExchangeStaticData itemExchangeInfo;
                itemList.TryGetValue(keyList[i], out itemExchangeInfo);
                commonItemCell = m_ExchangeInfoList[i];
                commonItemCell.gameObject.SetActive(true);
                commonItemCell.InitUI(itemExchangeInfo);
            }
            else
            {
                // New cells are placed under the layout group with position, rotation and scale
                // reset, and are added to the pool before they are filled.
                GameObject go = GameObject.Instantiate(m_ActivityItemPre) as GameObject;
                go.transform.SetParent(m_LayOutGroup.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                m_ExchangeInfoList.Add(go.GetComponent<ExchangeInfo>());
                List<int> keyList = new List<int>(itemList.Keys);
                StaticData.ItemExchangeStaticData itemExchangeInfo;
                itemList.TryGetValue(keyList[i], out itemExchangeInfo);
                commonItemCell = go.GetComponent<ExchangeInfo>();
                commonItemCell.gameObject.SetActive(true);
                commonItemCell.InitUI(itemExchangeInfo);
            }
        }
    }

    #region Private Method

    /// <summary>
    /// Pool of cells kept for the component's lifetime; it only grows.
    /// </summary>
    private List<ExchangeInfo> m_ExchangeInfoList = new List<ExchangeInfo>();

    private void Refresh()
    {
        gameObject.SetActive(true);
        StaticData.ActivityStaticData activityDetail = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
        m_ActivityDescription.text = activityDetail.Description;
        m_Time.text = activityDetail.BeginTime + " - " + activityDetail.EndTime;

        Dictionary<int, StaticData.ItemExchangeStaticData> itemList = ActivityLogic.Instance.GetActivityData().ExchangeActivityData.ExchangeStaticDataDic;
        // A null or empty table skips InitUI, which leaves the cells from the last call as they
        // were.
        if (itemList != null && itemList.Count > 0)
        {
            InitUI(itemList);
        }
    }
    #endregion
}
