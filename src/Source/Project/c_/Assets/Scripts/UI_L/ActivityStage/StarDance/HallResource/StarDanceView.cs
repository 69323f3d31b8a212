/*
 * Fills the star dance hall panel from the activity data: status and time labels, the dance group
 * join button, totals, the bottle item list and a four-slot bottle summary. RefreshView picks the
 * countdown target, which is the begin time while unopened and the end time otherwise. It then
 * restarts a one-second CountDown repeat that formats the remaining seconds and stops itself at
 * zero. Bottle items are pooled in m_BottomList: existing entries are reused by index, new ones
 * are instantiated only when the list grows, and leftovers are hidden rather than destroyed.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceView : MonoBehaviour
{
    [SerializeField] private Sprite m_IsOpenLabel;
    [SerializeField] private Sprite m_NotOpenLabel;
    [SerializeField] private Sprite m_OpenTimeLabel;
    [SerializeField] private Sprite m_CloseTimeLabel;
    [SerializeField] private Image m_OpenStatusImg;
    [SerializeField] private Image m_TimeImg;
    [SerializeField] private Text m_TimeText;
    [SerializeField] private Button m_JoinGuildBtn;
    [SerializeField] private GameObject m_BottomItemPreb;
    [SerializeField] private Transform m_Layout;


    [SerializeField] private Text m_TotalCapText;
    [SerializeField] private Text m_TotalAttractText;
    [SerializeField] private Text m_GreenBottleText;
    [SerializeField] private Text m_BlueBottleText;
    [SerializeField] private Text m_PurpleBottleText;
    [SerializeField] private Text m_GoldBottleText;


    /// <summary>
    /// Moment the countdown runs toward, set by RefreshView.
    /// </summary>
    private DateTime m_TargetTime;
    /// <summary>
    /// Pool of bottle items; entry i shows bottle i. It only grows.
    /// </summary>
    private readonly List<StarBottleItem> m_BottomList = new List<StarBottleItem>();

    public void RefreshView()
    {
      Protocols.PlayerActivityStatus activityStatus = ActivityLogic.Instance.GetActivityData()
           .GetActivityStatusByType(StaticData.ACTIVITY_TYPE.StarDance);
      // Returns before touching any UI when the activity has no status.
      if (activityStatus == null) return;

      m_OpenStatusImg.sprite = (activityStatus.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.OPENING ? m_IsOpenLabel : m_NotOpenLabel);
      m_TimeImg.sprite = (activityStatus.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.UNOPENED ? m_OpenTimeLabel : m_CloseTimeLabel);

      RefreshGuildBtnStatus();

      StarDanceData starData = ActivityLogic.Instance.GetActivityData().StarDanceData;
      if (activityStatus.activityStatus == ACTIVITY_STATUS_TYPE.UNOPENED)
      {
        m_TimeImg.sprite = m_OpenTimeLabel;
        m_TargetTime = starData.BeginTime;
      }
      else
      {
        m_TimeImg.sprite = m_CloseTimeLabel;
        m_TargetTime = starData.EndTime;
      }
      // Cancelling first keeps repeated refreshes from stacking several CountDown repeats.
      CancelInvoke("CountDown");
      InvokeRepeating("CountDown", 0f, 1f);

      m_TotalCapText.text = starData.MaxStarLight.ToString();
      m_TotalAttractText.text = starData.CurGravitation.ToString();
      // Reset so summary slots with no matching bottle show 0/0 rather than values from an earlier
      // refresh.
      m_GreenBottleText.text = "0/0";
      m_BlueBottleText.text = "0/0";
      m_PurpleBottleText.text = "0/0";
      m_GoldBottleText.text = "0/0";

      List<Protocols.StarLightBottleInfo> bottleInfoList = starData.Bottles;
      if (bottleInfoList != null && bottleInfoList.Count > 0)
      {
        // Captured before CreateOrReuseItem grows the pool, so HideUselessItem sees the old size.
        // For example, 5 old items and 3 bottles hide items 3 and 4.
        int currentCount = m_BottomList.Count;

        CreateOrReuseItem(bottleInfoList, activityStatus.activityStatus);

        HideUselessItem(currentCount, bottleInfoList.Count);

        // Summary slots map to list indices 0 to 3 in order green, blue, purple, gold; any bottles
        // past the fourth appear only as items.
        m_GreenBottleText.text = bottleInfoList[0].curbottleCount + "/" + bottleInfoList[0].maxBottleCount;
        if (bottleInfoList.Count > 1)
        {
          m_BlueBottleText.text = bottleInfoList[1].curbottleCount + "/" + bottleInfoList[1].maxBottleCount;
          if (bottleInfoList.Count > 2)
          {
            m_PurpleBottleText.text = bottleInfoList[2].curbottleCount + "/" + bottleInfoList[2].maxBottleCount;
            if (bottleInfoList.Count > 3)
            {
              m_GoldBottleText.text = bottleInfoList[3].curbottleCount + "/" + bottleInfoList[3].maxBottleCount;
            }
          }
        }

      }
      else
      {
        HideAllItems();
      }
    }

    public void RefreshGuildBtnStatus()
    {
        // The join button shows only while the player has no dance group.
        m_JoinGuildBtn.gameObject.SetActive(!GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup());
    }


    private void CreateOrReuseItem(List<Protocols.StarLightBottleInfo> bottleInfoList,
        ACTIVITY_STATUS_TYPE type)
    {
        int currentCount = m_BottomList.Count;
        for (int i = 0; i < bottleInfoList.Count; i++)
        {
            StarBottleItem item;
            // Existing pooled items are reinitialised in place; past the pool's end, new items are
            // instantiated under m_Layout.
            if (i < currentCount)
            {
                item = m_BottomList[i];
            }
            else
            {
                //如果已经遍历了已有的条目 还没有完成 那么就创建新的条目
                GameObject prefab = (GameObject)Instantiate(m_BottomItemPreb);
                prefab.transform.SetParent(m_Layout);
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                item = prefab.GetComponent<StarBottleItem>();
                m_BottomList.Add(item);
            }
            if (item != null)
            {
                item.InitItem(i, bottleInfoList[i], type);
                item.SetViewVisible(true); 
            }

           
        }
    }


    /// <summary>
    /// Hides every pooled item when there are no bottles to show.
    /// </summary>
    private void HideAllItems()
    {
        for (int i = 0; i < m_BottomList.Count; i++)
        {
            m_BottomList[i].SetViewVisible(false);
        }
    }

    private void HideUselessItem(int currentCount, int itemCount)
    {
        if (itemCount < currentCount)
        {
            for (int i = itemCount; i < currentCount; i++)
            {
                m_BottomList[i].SetViewVisible(false);
            }
        }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds. For example, 3725 gives 5 seconds and 62
    /// minutes, then 1 hour 2 minutes, so "01:02:05". Hours are padded to two digits only below 10;
    /// under 60 seconds the result is "00:00:SS".
    /// </summary>
    private string FormatTime(int time)
    {
        int hourValue = 0;
        int minutesValue = 0;
        int secondsValue = 0;

        if (time >= 60)
        {
            secondsValue = time % 60;
            minutesValue = time / 60;
            if (minutesValue >= 60)
            {
                hourValue = minutesValue / 60;
                minutesValue = minutesValue % 60;
            }
        }
        else
        {
            secondsValue = time;
        }

        return (hourValue >= 10 ? hourValue.ToString() : hourValue.ToString("D2")) + ":" + minutesValue.ToString("D2") +
               ":" + secondsValue.ToString("D2");
    }


    private void CountDown()
    {     
        double seconds = m_TargetTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds;
        if (seconds < 0)
        {
            // Past the target, it shows all zeros and stops repeating until RefreshView restarts
            // it.
            m_TimeText.text = FormatTime(0);
            CancelInvoke("CountDown");
        }
        else
        {
            // The cast drops fractional seconds, so 9.8 seconds shows as 00:00:09.
            m_TimeText.text = FormatTime((int)seconds);
        }
    }
}
