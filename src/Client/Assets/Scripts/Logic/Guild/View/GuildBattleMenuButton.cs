/*
 * Shows or hides a guild battle menu button by phase, writing the time left for the enroll and
 * prepare phases, and broadcasts an open request when clicked.
 */
using System;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class GuildBattleMenuButton : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    private DanceGroupWarPhase m_GuildBattleState = DanceGroupWarPhase.UnOpened;

    public DanceGroupWarPhase GuildBattleState
    {
        get { return m_GuildBattleState; }
        // Each assignment redraws the button: Enroll and Prepare show the time left until their
        // end, PrepareFinished shows a fixed text, Start keeps the current text, and any other
        // phase hides it.
        set
        {
            m_GuildBattleState = value;
            switch (value)
            {
                case DanceGroupWarPhase.Enroll:
                    SetTimeText(GetLeftSeconds(GuildBattleLogic.Instance.EnrollEndTime));
                    gameObject.SetActive(true);
                    break;
                case DanceGroupWarPhase.Prepare:
                    SetTimeText(GetLeftSeconds(GuildBattleLogic.Instance.PrepareEndTime));
                    gameObject.SetActive(true);
                    break;
                case DanceGroupWarPhase.PrepareFinished:
                    m_Text.text = "Coming soon";
                    gameObject.SetActive(true);
                    break;
                case DanceGroupWarPhase.Start:
                    gameObject.SetActive(true);
                    break;
                default:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }

    private int GetLeftSeconds(DateTime endTime)
    {
        // Clamps to zero so a passed end time reads 00:00:00; fractional seconds are truncated.
        return Mathf.Max((int)endTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0);
    }

    public void SetTimeText(int time)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
        // Hours come from TotalHours so spans over a day keep counting; for example, 90061 seconds
        // gives 25:01:01.
        m_Text.text = ((int)span.TotalHours).ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
    }

    public void OnClick()
    {
        EventManager.BroadcastL2UEvent("U2U_GuildBattle_OpenGBUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
