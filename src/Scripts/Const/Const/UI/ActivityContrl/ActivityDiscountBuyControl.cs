/*
 * Shows a discount-buy activity: its name, description, time range and one
 * ActivityDiscountBuyRewardElem per entry in DiscountBuyStaticDataDic. ShowView stores the
 * activity id and calls Refresh, which reads the activity static data and hands the dictionary to
 * InitUi. Elements are pooled in a list and reused by index, and new ones are instantiated from
 * m_ActivityItemPre under m_LayOutGroup.
 */
using System.Collections.Generic;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class ActivityDiscountBuyControl : ActivityDetailBase
{
    [SerializeField] private GameObject m_LayOutGroup;
    [SerializeField] private GameObject m_ActivityItemPre;
    [SerializeField] private Text m_ActivityDescription;
    [SerializeField] private Text m_Time;
    [SerializeField] private Text m_NameText;
    [SerializeField] private RectTransform m_ScorllRectCotent;
    [SerializeField] private RectTransform m_ScrollContent;

    private int m_ActivityId;
    /// <summary>
    /// Pool of elements; index i holds the entry for the i-th dictionary key.
    /// </summary>
    private readonly List<ActivityDiscountBuyRewardElem> m_DiscountBuyRewardElems = new List<ActivityDiscountBuyRewardElem>();

    /// <summary>
    /// Only toggles the GameObject; the base implementation is not called.
    /// </summary>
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
    /// Touches only the first itemList.Count pooled elements; any further pooled elements keep
    /// whatever state they already had.
    /// </summary>
    public void InitUi(Dictionary<int, DiscountBuyStaticData> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {

            ActivityDiscountBuyRewardElem rewardElem;
            var keys = new List<int>(itemList.Keys);
            DiscountBuyStaticData data;
            // The key comes from the same dictionary, so the lookup always finds a value.
            itemList.TryGetValue(keys[i], out data);
            if (i < m_DiscountBuyRewardElems.Count)
            {
                rewardElem = m_DiscountBuyRewardElems[i];
                rewardElem.gameObject.SetActive(true);
                rewardElem.InitUI(data);
            }
            else
            {
                GameObject elem = Instantiate(m_ActivityItemPre) as GameObject;
                // A null instance skips creation, so that entry gets no element and the pool stays
                // one shorter.
                if (elem != null)
                {
                    elem.transform.SetParent(m_LayOutGroup.transform);
                    elem.transform.localPosition = Vector3.zero;
                    elem.transform.localRotation = Quaternion.identity;
                    elem.transform.localScale = Vector3.one;
                    m_DiscountBuyRewardElems.Add(elem.GetComponent<ActivityDiscountBuyRewardElem>());
                    rewardElem = elem.GetComponent<ActivityDiscountBuyRewardElem>();
                    rewardElem.gameObject.SetActive(true);
                    rewardElem.InitUI(data);
                }
            }
        }
    }
    
    public void Refresh()
    {
        gameObject.SetActive(true);
        ActivityStaticData data = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
        m_ActivityDescription.text = data.Description;
        m_Time.text = data.BeginTime + " - " + data.EndTime;
		m_NameText.text = data.ActivityName;
        Dictionary<int, DiscountBuyStaticData> itemData = ActivityLogic.Instance.GetActivityData().DiscountBuyData.DiscountBuyStaticDataDic;
        // A null or empty dictionary skips InitUi, leaving the rows from any earlier refresh as
        // they were.
        if (itemData != null && itemData.Count > 0)
        {
            InitUi(itemData);
        }

    }

}
