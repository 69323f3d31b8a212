/*
 * Shows the couple-date preview button on the dance main page and sets its text, visibility and
 * pulse tweens from the State it is given. The text scale is reset on every assignment, and
 * OpenSoon puts a looping scale tween on the text. A separate background pulse runs only in the
 * Opening state while the player is in the BeInvited status. SetTimeText writes a seconds value as
 * hours, minutes and seconds.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组队跳舞主页面上，预览活动按钮
/// </summary>
public class CoupleDateMenuBtn : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;
    [SerializeField]
    private Image m_Bg;
    private ECoupleDateMenuBtnState m_State;


    private TweenScale m_TweenScale;


    public ECoupleDateMenuBtnState State
    {
        get
        {
            return m_State;
        }

        set
        {
            // Clears any scale left by an earlier text tween before the new state decides whether
            // to start or remove one.
            m_Text.transform.localScale = Vector3.one;
            switch (value)
            {
                case ECoupleDateMenuBtnState.OpenSoon:
                    m_Text.text = "Coming soon";
                    TweenScale.Tween(m_Text.gameObject, new Vector3(1.2f, 1.2f, 1.2f), EaseType.Linear, LoopType.Pingpong, 0.4f);
                    
                    gameObject.SetActive(true);
                    StopTween();
                    break;
                case ECoupleDateMenuBtnState.Opening:
                    Destroy(m_Text.GetComponent<TweenScale>());
                    gameObject.SetActive(true);

                    //状态为受到邀请(12)，需要闪动
                    if (ActivityLogic.Instance.GetActivityData().CoupleDateData.Status == EDateStatus.DateStatusBeInvited)
                    {
                        StartTween();
                    }
                    else
                    {
                        StopTween();
                    }
                    break;
                case ECoupleDateMenuBtnState.None:
                case ECoupleDateMenuBtnState.Closed:
                    Destroy(m_Text.GetComponent<TweenScale>());
                    gameObject.SetActive(false);
                    StopTween();
                    break;
            }
            // Stored after the switch, so a value with no case is kept while the display stays as
            // it was.
            m_State = value;
        }
    }

    public void SetTimeText(int time)
    {
        m_Text.text = FormatTime(time);
    }

    private void StartTween()
    {
        // The null check keeps repeated Opening assignments from stacking a second pulse on the
        // background.
        if (m_TweenScale == null)
        {
            m_TweenScale = TweenScale.Tween(m_Bg.gameObject,new Vector3(1.15f, 1.15f), EaseType.Linear, LoopType.Pingpong, 0.25f);
        }
    }

    private void StopTween()
    {
        if (m_TweenScale != null)
        {
            TweenScale.Deactive(m_Bg.gameObject);
            Destroy(m_TweenScale);
            m_TweenScale = null;
        }
    }
    /// <summary>
    /// Splits seconds into hours, minutes and seconds, each padded to at least two digits. For 3725
    /// this gives 62 minutes and 5 seconds, then 1 hour and 2 minutes, printed 01:02:05; 45 prints
    /// 00:00:45.
    /// </summary>
    private string FormatTime(int time)
    {
        int hour = 0;
        int min = 0;
        int second = 0;
        if (time >= 60)
        {
            second = time % 60;
            min = time /60;
            if (min >= 60)
            {
                hour = min / 60;
                min = min % 60;
            }
        }
        else
        {
            second = time;
        }
        return (hour >= 10 ? hour.ToString() : hour.ToString("D2") ) + ":" + min.ToString("D2") + ":" + second.ToString("D2");
    }
}
