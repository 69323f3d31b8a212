/*
 * Shows the shopping street activity's small top-bar icon. Show activates it and reads the target
 * id and countdown from ShoppingStreetData. The stage sprite is picked by target id and is hidden
 * at 0. While targets remain, Update rewrites the time text each frame from the data's live
 * countdown, clamped at zero; once all targets are passed, a fixed "get" tip is shown instead and
 * the countdown stops.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;


public class ShoppingStreetTopIcon : MonoBehaviour 
{
    [SerializeField]
    private Image m_StageIcon;

    [SerializeField]
    private Sprite[] m_StageSprites;

    [SerializeField]
    private GameObject m_TimeObj;

    [SerializeField]
    private Text m_TimeText;

    private float m_CurOnlineSeconds;

    /// <summary>
    /// Set only by ResetShoppingStreetStatus, so Update starts or stops counting only when Show
    /// runs again.
    /// </summary>
    private bool m_StartCountDown;

    public void Show()
    {
        gameObject.SetActive(true);
        ResetShoppingStreetStatus();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void ResetShoppingStreetStatus()
    {
        ShoppingStreetData data = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
        int targetId = data.TargetId;
        if (targetId > 0)
        {
            m_StageIcon.gameObject.SetActive(true);
            // Sprites are indexed by target id, so m_StageSprites needs an entry for every id
            // above 0 that the data can report.
            m_StageIcon.sprite = m_StageSprites[targetId];
        }
        else
        {
            m_StageIcon.gameObject.SetActive(false);
        }
        m_CurOnlineSeconds = data.CountDownTime;
        if (targetId < data.GetTargetCount())
        {
            m_StartCountDown = true;
            m_TimeText.text = CalOnlineTime((int)m_CurOnlineSeconds);
        }
        else
        {
           
            m_StartCountDown = false;
            m_TimeText.text = SystemTips.GetTipsContent("All_Get") + "！";
        }
    }

      void Update() 
    {
        if (m_StartCountDown)
	    {
            ShoppingStreetData data = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
            // Reads the live value from the data each frame; the local field is not decremented
            // here.
            m_CurOnlineSeconds = data.CountDownTime;
            if (m_CurOnlineSeconds <= 0f)
            {
                m_CurOnlineSeconds = 0f;
            }
            m_TimeText.text = CalOnlineTime((int)m_CurOnlineSeconds);
	    }
    }

    /// <summary>
    /// Example: 125 s gives "02:05" and 3725 s gives "01:02:05"; the hour field appears only when
    /// it is above zero.
    /// </summary>
    private string CalOnlineTime(float seconds)
    {
        int times = (int)seconds;
        int hour = times / 3600;
        int min = (times - hour * 3600) / 60;
        int second = times - hour * 3600 - min * 60;
        if (hour <= 0)
        {
            return string.Format("{0:D2}:{1:D2}", min, second );
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, second);
    }
}
