/*
 * Shows a countdown on the online gift button. ResetOnlineGiftBtnStatus reads the remaining
 * seconds from the activity data, shows or hides the button, and starts a pulsing scale tween when
 * a gift can be received. Update then lowers the local copy by one for each accumulated second and
 * rewrites the text as HH:MM:SS. The countdown runs only while the flag set by the reset call is
 * true.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class RightTopOnlineGiftBtn : MonoBehaviour
{
    [SerializeField]
    private Text m_CountDownText;
    [SerializeField]
    private GameObject m_SourcePosition;


    /// <summary>
    /// Copied from the activity data at reset and then counted down locally; Update never re-reads
    /// it.
    /// </summary>
    private float m_CurOnlineSeconds;

    /// <summary>
    /// Frame time summed until it reaches one second, then set back to 0, so any fraction past the
    /// second is dropped.
    /// </summary>
    private float m_Time;

    private bool m_StartCountDown;

    public void ResetOnlineGiftBtnStatus()
    {
        TotalOnlineGiftData onlineGiftData = ActivityLogic.Instance.GetActivityData().TotalOnlineGiftData;
        m_CurOnlineSeconds = onlineGiftData.CurTotalOnlineGiftSeconds;
        // Scale restored first so a pulse from an earlier state does not leave the text shrunk.
        m_CountDownText.transform.localScale = Vector3.one;

        if (onlineGiftData != null)
        {
            m_StartCountDown = onlineGiftData.HasOpen() && !onlineGiftData.IsAllFinish();
            if (m_StartCountDown)
            {
                gameObject.SetActive(true);

                // Zero remaining seconds means the wait is over, so ready text is shown instead of
                // 00:00:00.
                if (m_CurOnlineSeconds != 0)
                {
                    m_CountDownText.text = CalOnlineTime((int)m_CurOnlineSeconds);
                }
                else
                {
                    m_CountDownText.text = SystemTips.GetTipsContent("All_CanGet");
                }

                if (onlineGiftData.CanReceive())
                {
                    TweenScale.Tween(m_CountDownText.gameObject, new Vector3(0.8f, 0.8f, 0f), EaseType.Linear, LoopType.Pingpong, 0.1f);
                }
                else if (m_CountDownText.gameObject.GetComponent<TweenScale>() != null)
                {
                    // Scale set back to one after stopping, so the text returns to full size
                    // wherever the pulse was.
                    TweenScale.Deactive(m_CountDownText.gameObject);
                    m_CountDownText.transform.localScale = Vector3.one;
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (m_StartCountDown)
        {
            m_Time += Time.deltaTime;
            if (m_Time >= 1)
            {
                m_Time = 0;
                m_CurOnlineSeconds--;

                if (m_CurOnlineSeconds <= 0)
                {
                    m_CountDownText.text = "Available";
                }
                else
                {
                    m_CountDownText.text = CalOnlineTime((int)m_CurOnlineSeconds);
                }
            }
        }
    }

    private string CalOnlineTime(float seconds)
    {
        // Example: 3725 gives hour 1, minute (3725 - 3600) / 60 = 2, second 5, formatted
        // "01:02:05"; D2 only pads, so 100 or more hours print with three digits.
        int hour = (int)seconds / 3600;
        int minute = (((int)seconds - hour * 3600) / 60);
        int second = ((int)seconds - hour * 3600 - minute * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }
}
