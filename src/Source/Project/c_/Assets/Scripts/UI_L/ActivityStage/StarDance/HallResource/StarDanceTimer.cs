/*
 * Runs a once-per-second check that survives scene loads and pushes a tip as the star dance
 * activity's star light nears empty. Ticks do nothing until the star dance notification arrives.
 * The handler arms the timer and clears the sent-tip bits when the begin time changes, so each new
 * round can warn again. While unopened, a tick only sets bit 3 within ten minutes of the start and
 * shows no tip. While closed, a tick pushes at most one tip for each five-minute window before
 * StarEmptyTime.
 */
using System;
using UnityEngine;

public class StarDanceTimer : MonoBehaviour
{
    /// <summary>
    /// Bits 0, 1 and 2 mark the closed-state windows already warned about; bit 3 marks the unopened
    /// window. All are cleared when a new begin time arrives.
    /// </summary>
    private short m_Flags;
    /// <summary>
    /// Begin time the current flags belong to.
    /// </summary>
    private DateTime m_BeginTime;

    /// <summary>
    /// Stays false until the first notification, so CountDown returns at once before then.
    /// </summary>
    private bool m_Start;

    private void Awake()
    {
        // Keeps the timer alive across scene loads, so the flags persist between scenes.
        DontDestroyOnLoad(this);
        m_Flags = 0;
        m_Start = false;
    }

    private void Start()
    {
        InvokeRepeating("CountDown", 0f, 1f);
    }

    private void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHanldeGetStarDanceNtf);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHanldeGetStarDanceNtf);  
    }

    private void CountDown()
    {
        if (!m_Start)
            return;

        if (ActivityLogic.Instance.GetActivityData() != null)
        {
          Protocols.PlayerActivityStatus activityStatus = ActivityLogic.Instance.GetActivityData()
            .GetActivityStatusByType(StaticData.ACTIVITY_TYPE.StarDance);

          if (activityStatus != null)
          {
            StarDanceData starData = ActivityLogic.Instance.GetActivityData().StarDanceData;

            TimeSpan timeSpan;
            if (activityStatus.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.UNOPENED)
            {
              timeSpan = starData.BeginTime.Subtract(ServerTime.Instance.CurServerTime);
              if ((m_Flags & (1 << 3)) == 0 && timeSpan.TotalMinutes >= 0 && timeSpan.TotalMinutes <= 10)
              {
                m_Flags |= (1 << 3);
              }
            }
            else if (activityStatus.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.CLOSED)
            {
              timeSpan = starData.StarEmptyTime.Subtract(ServerTime.Instance.CurServerTime);

              // The else-if chain fires at most one window per tick. With 12 minutes left, bit 0
              // is set and the tip is pushed; at 9 minutes, bit 0 is already set, so the second
              // window fires. If counting starts at 7 minutes, the first window is never shown.
              if ((m_Flags & (1 << 0)) == 0 && timeSpan.TotalMinutes > 10 && timeSpan.TotalMinutes <= 15)
              {

                CommonUI.Instance.TieshiTips.Push(SystemTips.GetTipsContent("StarDance_StarLightEmptyTip"));
                m_Flags |= (1 << 0);
              }
              else if ((m_Flags & (1 << 1)) == 0 && timeSpan.TotalMinutes > 5 && timeSpan.TotalMinutes <= 10)
              {
                CommonUI.Instance.TieshiTips.Push(SystemTips.GetTipsContent("StarDance_StarLightEmptyTip"));
                m_Flags |= (1 << 1);
              }
              else if ((m_Flags & (1 << 2)) == 0 && timeSpan.TotalMinutes > 0 && timeSpan.TotalMinutes <= 5)
              {
                CommonUI.Instance.TieshiTips.Push(SystemTips.GetTipsContent("StarDance_StarLightEmptyTip"));
                m_Flags |= (1 << 2);
              }
            }
          }
        }


    }

    private void OnHanldeGetStarDanceNtf()
    {
        m_Start = true;


        // Only a changed begin time resets the flags, so repeated notifications for the same round
        // don't repeat tips.
        if (m_BeginTime != ActivityLogic.Instance.GetActivityData().StarDanceData.BeginTime)
        {
            m_Flags = 0;
            m_BeginTime = ActivityLogic.Instance.GetActivityData().StarDanceData.BeginTime;
        }
    }

}
