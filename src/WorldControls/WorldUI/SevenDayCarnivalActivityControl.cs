/*
 * Lists the seven-day carnival goods one day at a time. PrepareShowView asks the server for the
 * activity's records and selects a day from the unlocked day count. UpdateRewardStatus stores that
 * count and the bought goods ids in m_Days and m_Records, and refreshes the list only while the
 * view is active. RefreshGoods turns the selected day's configured goods into buttons that open
 * the quick buy.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayCarnivalActivityControl : MonoBehaviour
{
    [SerializeField]
    private Toggle[] m_DayToggles;
    [SerializeField]
    private RectTransform m_GoodsContainer;
    [SerializeField]
    private Button m_GoodsItemPrefab;

    /// <summary>
    /// True when some goods of an unlocked day is not yet bought; recomputed on each
    /// UpdateRewardStatus.
    /// </summary>
    public bool m_HasRecord = false;

    private int m_Days = 0;
    private int m_SelectedDay = 1;
    private List<int> m_Records = new List<int>();
    private List<Button> m_GoodsItems = new List<Button>();

    public void PrepareShowView()
    {
        PlayerActivityCrazyInfoReq req = new PlayerActivityCrazyInfoReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SevenDayCrazy);
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_CRAZY_INFO_RSP);

        // Uses the day count known before the reply arrives: 0 days still selects day 1, and a
        // count beyond the toggles selects the last toggle.
        m_SelectedDay = Mathf.Clamp(m_Days, 1, m_DayToggles.Length);
        gameObject.SetActive(true);
        m_DayToggles[m_SelectedDay - 1].isOn = true;
        RefreshGoods();
    }

    public void UpdateRewardStatus(int days, List<int> records)
    {
        m_Days = days;
        // A null list becomes an empty one, so the Contains checks need no null test.
        m_Records = records != null ? records : new List<int>();
        m_HasRecord = false;
        foreach (SevenDayCrazyConf conf in ActivityLogic.Instance.GetActivityData().SevenDayCarnivalStaticDataDic.Values)
        {
            if (conf.Day <= m_Days && !m_Records.Contains(conf.GoodsId))
            {
                m_HasRecord = true;
                break;
            }
        }
        for (int i = 0; i < m_DayToggles.Length; i++)
        {
            // Toggle i stands for day i+1, so with 3 days only the first three toggles can be
            // picked.
            m_DayToggles[i].interactable = i < m_Days;
        }
        if (gameObject.activeSelf)
        {
            RefreshGoods();
        }
    }

    public void OnClickDay(int day)
    {
        m_SelectedDay = day;
        RefreshGoods();
    }

    private void RefreshGoods()
    {
        int count = 0;
        foreach (SevenDayCrazyConf conf in ActivityLogic.Instance.GetActivityData().SevenDayCarnivalStaticDataDic.Values)
        {
            if (conf.Day != m_SelectedDay)
            {
                continue;
            }
            if (count >= m_GoodsItems.Count)
            {
                Button newItem = Instantiate(m_GoodsItemPrefab.gameObject).GetComponent<Button>();
                newItem.transform.SetParent(m_GoodsContainer);
                newItem.transform.localScale = Vector3.one;
                m_GoodsItems.Add(newItem);
            }
            Button item = m_GoodsItems[count++];
            int goodsId = conf.GoodsId;
            // Copied into locals so each button's listener keeps its own goods id and day, not the
            // values current at click time.
            int day = m_SelectedDay;
            bool bought = m_Records.Contains(goodsId);
            item.GetComponentInChildren<Text>().text = bought ? "Bought" : "Buy";
            // Buyable only when the goods is not bought and its day is unlocked.
            item.interactable = !bought && day <= m_Days;
            // A reused button drops its old listener first, so one click opens one quick buy.
            item.onClick.RemoveAllListeners();
            item.onClick.AddListener(() => CommonUI.Instance.QuickBuyControl.OnQuickBuy(goodsId, day, EQuickBuyType.SevenDayCrazy));
            item.gameObject.SetActive(true);
        }
        for (int i = count; i < m_GoodsItems.Count; i++)
        {
            m_GoodsItems[i].gameObject.SetActive(false);
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
