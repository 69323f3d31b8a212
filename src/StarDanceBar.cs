/*
 * Drives the collapsible star dance bar: ShowView fills in the star-light count and picks a
 * countdown target from the activity status, then ticks CountDown once a second. The main button
 * either opens the star dance window or requests the exchange list. The bar's own exchange view is
 * created from the exchange response, which the bar listens for only while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarDanceBar : MonoBehaviour 
{
    [SerializeField]
    private Text m_StarCountText;
    [SerializeField]
    private Text m_CloseTimeText;
    [SerializeField]
    private Text m_CloseTimeLabel;
    [SerializeField]
    private Text m_BtnText;
    [SerializeField]
    private GameObject m_ExgViewPreb;
    [SerializeField]
    private Image m_ArrowImg;

    Transform m_ExgViewParent;
    // 是否星光瓶未满
    bool m_Empty;
    System.DateTime m_TargetTime;
    StarDanceExgView m_ExgView;
    /// <summary>
    /// True while the bar sits at x=0; OnArrowBtnClick flips it only after the slide finishes.
    /// </summary>
    bool m_Unfold;
    /// <summary>
    /// Created on first use under m_ExgViewParent, so ShowView must have set that parent before an
    /// exchange response arrives; later accesses reuse the same view.
    /// </summary>
    StarDanceExgView ExgView
    {
        get
        {
            if (m_ExgView == null)
            {
                var go = Object.Instantiate(m_ExgViewPreb) as GameObject;
                go.transform.SetParent(m_ExgViewParent);
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_ExgView = go.GetComponent<StarDanceExgView>();
            }
            return m_ExgView;
        }
    }

    public void ShowView(Transform exgViewParent)
    {
        var starDanceData = ActivityLogic.Instance.GetActivityData().StarDanceData;
        m_StarCountText.text = starDanceData.CurStarLight + "/" + starDanceData.MaxStarLight;
        m_StarCountText.transform.localScale = Vector3.one;
        // At full capacity the count turns red and ping-pongs toward scale 1.2 over 0.25 s;
        // otherwise the tween component is removed so the text stays at scale 1.
        if (starDanceData.CurStarLight == starDanceData.MaxStarLight)
        {
            m_StarCountText.color = Color.red;
            TweenScale.Tween(m_StarCountText.gameObject, new Vector3(1.2f, 1.2f, 1.2f),
                EaseType.Linear, LoopType.Pingpong, 0.25f, null);
        }
        else
        {
            m_StarCountText.color = Color.white;
            Object.Destroy(m_StarCountText.GetComponent<TweenScale>());
        }
        GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_Unfold = true;
        m_ArrowImg.transform.localRotation = Quaternion.Euler(0, 0, 0);
        m_Empty = starDanceData.MaxStarLight == 0;
        m_BtnText.text = !m_Empty ? SystemTips.GetTipsContent("StarDance_BarExchange") : SystemTips.GetTipsContent("StarDance_BarJoinIn");            
        //结束时间
        if (ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.StarDance).activityStatus == ACTIVITY_STATUS_TYPE.OPENING)//活动开启
        {
            m_CloseTimeLabel.text = SystemTips.GetTipsContent("StarDance_EndTimeLabel");
            m_TargetTime = starDanceData.EndTime;         
        }
        else
        {
            m_CloseTimeLabel.text = SystemTips.GetTipsContent("StarDance_RewardEndTimeLabel");
            m_TargetTime = starDanceData.StarEmptyTime;           
        }
        // Runs CountDown immediately and then every second until the target time has passed.
        InvokeRepeating("CountDown", 0, 1f);
        m_ExgViewParent = exgViewParent;
        SetViewVisible(true);
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    #region 按钮点击
    public void OnExgBtnClick()
    {
        if (m_Empty)
        {
            UIManager.ShowUISync(EWndID.UI_StarDance, null, GlobalFunc.GetCurSceneWndID());
        }
        else
        {
            var rep = new PlayerActivityStarDanceOpenExchangeUIReq();
            rep.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.StarDance);
            ClientNet.SendMessage(rep);
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Rsp);
        }
    }

    public void OnArrowBtnClick()
    {
        // Slides to x=203 when unfolded and back to 0 when folded, over 0.5 s. The flag and arrow
        // flip only in the callback, so a click during the slide still sees the old state and
        // targets the same position.
        TweenPosition.Tween(gameObject, new Vector3(m_Unfold ? 203 : 0, 0, 0), true,
            EaseType.Linear, LoopType.None, 0.5f, delegate()
            {
                m_Unfold = !m_Unfold;
                m_ArrowImg.transform.localRotation = Quaternion.Euler(0, m_Unfold ? 0 : -180, 0);
            });
    }

    public void OnOpenStarDanceView()
    {
        UIManager.ShowUISync(EWndID.UI_StarDance, null, GlobalFunc.GetCurSceneWndID());
    }
    #endregion 按钮点击

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Shows only whole hours when at least one hour remains, otherwise two-digit minutes and
    /// seconds; for example, 7265 s gives 2 plus the hour tip, and 125 s gives 02 minutes 05
    /// seconds.
    /// </summary>
    private string FormatTime(int time)
    {
        int hour = time / (60 * 60);
        if (hour > 0)
        {
            return hour + SystemTips.GetTipsContent("All_Hour");
        }
        int remain = time % (60 * 60);
        int minute = remain / 60;
        remain = remain % 60;
        return minute.ToString("D2") + SystemTips.GetTipsContent("All_MinuteSimple") + remain.ToString("D2") + SystemTips.GetTipsContent("All_Second");
    }
    private void CountDown()
    {
        // The remaining time is truncated to whole seconds for display; once it goes negative the
        // text is cleared and the repeat is cancelled.
        double subTime = m_TargetTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds;
        if (subTime < 0)
        {
            m_CloseTimeText.text = string.Empty;
            CancelInvoke("CountDown");
        }
        else
        {
            m_CloseTimeText.text = FormatTime((int)subTime);
        }
    }

    #region 事件处理
    private void OnEnable()
    {
        // While the bar is enabled, the exchange-UI response opens the bar's own exchange view
        // with the item list, star-light list and empty time.
        EventManager.AddL2UEventListener<PlayerActivityStarDanceOpenExchangeUIRsp>(
            "L2U_PlayerActivityStarDanceOpenExgUIRsp", OnHandleGetOpenExgUiRsp);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerActivityStarDanceOpenExchangeUIRsp>(
            "L2U_PlayerActivityStarDanceOpenExgUIRsp", OnHandleGetOpenExgUiRsp);
    }

    private void OnHandleGetOpenExgUiRsp(PlayerActivityStarDanceOpenExchangeUIRsp rsp)
    {
        ExgView.ShowView(rsp.itemList, rsp.starLightList, rsp.starLightEmptyTime);
    }
    #endregion 事件处理
}
