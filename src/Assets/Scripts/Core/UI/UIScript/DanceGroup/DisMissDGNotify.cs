/*
 * Counts down the seconds until the player's dance group is disbanded. InitDismissNotify sets the
 * remaining time, and Update then lowers it about once a second and redraws the label. At zero the
 * player returns to the world screen, the group is dropped from the lobby data, the disband tip is
 * shown, the player's DanceGroupId becomes 0 and the guild window is hidden. InitDismissNotify has
 * to run before the first tick, because m_DismissDGTime starts at zero and zero takes the disband
 * branch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

public class DisMissDGNotify : MonoBehaviour {
   [SerializeField]
    Text m_DismissDGLeftTime;
    float m_StrTime;
    int m_DismissDGTime;
    float m_IntervalTime = 1f;
	// Update is called once per frame
	void Update () {
        if ((Time.time > m_StrTime + m_IntervalTime))
        {
            if (m_DismissDGTime > 0)
            {
                SetTimeToShow(m_DismissDGTime, m_DismissDGLeftTime);
                m_DismissDGTime--;
            }
            else
            {
                UIManager.ShowUISync(EWndID.UI_World);
                BasicDanceGroup info = MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo();
                DanceGroupLobbyData.dancegGroupLobbyData.RemoveDanceGroupPagination(info);
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_DisbandTip"), string.Empty), null);
                // Merging a zero DanceGroupId into the player attributes records that the player
                // is no longer in a group.
                Dictionary<string, object> attr = new Dictionary<string,object>();
                attr.Add("DanceGroupId", 0);
                GamePlayer.MainPlayer.PlayerAttr.AttrData.Merge(attr);
                UIManager.HideUI(EWndID.UI_MyGuild);
            }
            m_StrTime = Time.time;
        }
	}

    public void InitDismissNotify(int info)
    {
        // Real time that has passed since the offset stored in MyDanceGroupData is taken off the
        // given seconds: 3600 with 100 seconds gone leaves 3500.
        float seconds = Time.realtimeSinceStartup - MyDanceGroupData.s_MyDanceGroupData.DismissTimeOffset;
        m_DismissDGTime = info - (int)seconds;
        SetTimeToShow(m_DismissDGTime,  m_DismissDGLeftTime);
    }

    /// <summary>
    /// Up to 60 seconds shows seconds, up to an hour whole minutes, and up to a day hours and
    /// minutes. Beyond a day it shows days and hours with no minutes, so 90000 gives 1 day 1 hour.
    /// </summary>
    private void SetTimeToShow(int time, Text UIText)
    {
        if (time <= 60)
        {
            UIText.text = time + SystemTips.GetTipsContent("All_Second");
        }
        else if (time <= 3600 && time > 60)
        {
            int min = GetMinute(time);
            UIText.text = min + SystemTips.GetTipsContent("All_Minute");
        }
        //时间在1-24小时
        else if (time <= 24 * 3600 && time > 3600)
        {
            int hour = GetHour(time);
            int min = GetMinute(time % 3600);
            UIText.text = hour + SystemTips.GetTipsContent("All_Hour") + min + SystemTips.GetTipsContent("All_Minute");
        }
        //一天限时 
        else if (time > 24 * 3600)
        {
            int day = GetDay(time);
            int hour = GetHour(time % (24 * 3600));
            UIText.text = day + SystemTips.GetTipsContent("All_Day") + hour + SystemTips.GetTipsContent("All_Hour");
        }
    }


    private int GetMinute(int time)
    {
        int min = 0;
        min = (time - time % 60) / 60;
        return min;
    }

    private int GetHour(int time)
    {
        int hour = 0;
        hour = (time - time % 3600) / 3600;
        return hour;
    }

    private int GetDay(int time)
    {
        int day = 0;
        day = (time - time % (24 * 3600)) / 24 / 3600;

        return day;
    }

}
