/*
 * Drives a menu button label: the State setter switches its text, a pulsing scale tween and its
 * visibility, and SetTimeText overwrites the label with an h:m:s countdown.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceMenuButton : MonoBehaviour
{
    [SerializeField] private Text m_Text;

    private EStarDanceMenuButtonState m_State = EStarDanceMenuButtonState.None;

    /// <summary>
    /// The setter first resets the label scale to 1 so a removed tween does not leave the text
    /// mid-pulse. OpenSoon pulses it to 1.2 in a ping-pong loop every 0.25 seconds, Opening and
    /// Closed destroy the tween, Opening keeps the current text, and None hides the button.
    /// </summary>
    public EStarDanceMenuButtonState State
    {
        get
        {
            return m_State;
        }
        set
        {
            m_Text.transform.localScale = Vector3.one;
            switch (value)
            {
                case EStarDanceMenuButtonState.OpenSoon:
                    m_Text.text = "Coming soon";
                    TweenScale.Tween(m_Text.gameObject, new Vector3(1.2f, 1.2f, 1.2f), EaseType.Linear, LoopType.Pingpong, 0.25f);
                    gameObject.SetActive(true);
                    break;
                case EStarDanceMenuButtonState.Opening:
                    Destroy(m_Text.GetComponent<TweenScale>());
                    gameObject.SetActive(true);
                    break;
                case EStarDanceMenuButtonState.Closed:
                    Destroy(m_Text.GetComponent<TweenScale>());
                    m_Text.text = SystemTips.GetTipsContent("StarDance_TimeToExchange");
                    gameObject.SetActive(true);
                    break;
                case EStarDanceMenuButtonState.None:
                    gameObject.SetActive(false);
                    break;
            }

            m_State = value;
        }
    }

    public void SetTimeText(int time)
    {
        m_Text.text = FormatTime(time);
    }

    /// <summary>
    /// Same split as the exchange view, e.g. 59 gives "00:00:59" and 36000 gives "10:00:00".
    /// </summary>
    private string FormatTime(int time)
    {
        int hour = 0;
        int minute = 0;
        int second;
        if (time >= 60)
        {
            second = time % 60;
            minute = time / 60;
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
        }
        else
        {
            second = time;
        }

        return (hour >= 10 ? hour.ToString() : hour.ToString("D2")) + ":" + minute.ToString("D2") + ":" + second.ToString("D2");
    }
}
