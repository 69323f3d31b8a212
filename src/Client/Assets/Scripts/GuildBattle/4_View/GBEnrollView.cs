/*
 * Drives the guild battle enrollment panel. It picks one of three layouts from the player's guild
 * membership and from GuildBattleLogic's phase, enrollment flag and job: expired, enrolled, or not
 * yet enrolled. ShowView sets the buttons and labels once. Update then runs RefreshTime every
 * frame, counting down to the prepare phase when enrolled or to the enrollment deadline otherwise.
 * When the countdown hits zero, the panel either switches to expired or moves the phase to Prepare
 * and closes. SetParent must be called first, because closing, the dispatch list and the tips
 * button all go through the owning GBBox.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBEnrollView : MonoBehaviour
{
    #region UI 信息
    //报名按钮
    [SerializeField]
    private Image m_SignUpButtonImg;
    [SerializeField]
    private Button m_SignUpButton;
    //催促按钮
    [SerializeField]
    private Button m_UrgeButton;
    //报名文本
    [SerializeField]
    private Text m_SignUpText;
    //催促文本
    [SerializeField]
    private Text m_UrgeButtonText;
    //时间文本
    [SerializeField]
    private Text m_TimeObj;
    //时间
    [SerializeField]
    private Text m_Time;
    //过期Obj
    [SerializeField]
    private GameObject m_ExpiredObj;
    #endregion
    //父亲
    private GBBox m_Parent;

    //是否要请求数据
    private bool m_IsNeedNet = true;
    
    /// <summary>
    /// isNeedNet is kept for HideView, which sends the open-enroll-UI request and deactivates this
    /// object only when it is true.
    /// </summary>
    public void ShowView(bool isNeedNet = true)
    {
        m_IsNeedNet = isNeedNet;

        // Players without a guild get the expired layout plus an OK tip, and its callback opens
        // the guild lobby.
        if(!GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
        {
            SetExpired();
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("GuildBattle_NoGuildTip"), string.Empty, null), delegate()
            {
                //打开军团主界面
                UIManager.ShowUISync(EWndID.UI_GuildLobby);
            }, false);
        }
        else
        {
            //非报名阶段且不是报名成员打开
            if((int)GuildBattleLogic.Instance.State > (int)DanceGroupWarPhase.Enroll && !GuildBattleLogic.Instance.IsEnroll)
            {
                // Reached when the phase is past Enroll and the guild is not enrolled; the int
                // comparison treats any phase declared after Enroll as later.
                SetExpired();
            }
            else
            {
                m_SignUpButton.gameObject.SetActive(true);
                m_TimeObj.gameObject.SetActive(true);

                // Enrolled guild: sign-up stays visible but disabled with the enrolled label, and
                // the urge button is relabelled to open the dispatch list; the timer counts to
                // PrepareBeginTime.
                if(GuildBattleLogic.Instance.IsEnroll)
                {
                    m_ExpiredObj.SetActive(false);
                    m_UrgeButton.gameObject.SetActive(true);
                    m_SignUpButton.interactable = false;
                    m_SignUpText.text = SystemTips.GetTipsContent("GuildBattle_MenuButtonText_Enrolled");
                    m_UrgeButtonText.text = SystemTips.GetTipsContent("GuildBattle_DispatchList");

                    m_TimeObj.text = SystemTips.GetTipsContent("GuildBattle_LeftTimeTillPrepare");
                }
                else
                {
                    m_ExpiredObj.SetActive(false);
                    m_SignUpText.text = SystemTips.GetTipsContent("GuildBattle_GuildToEnroll");
                    m_UrgeButtonText.text = SystemTips.GetTipsContent("GuildBattle_UrgeLeader");

                    m_TimeObj.text = SystemTips.GetTipsContent("GuildBattle_LeftTimeTillEnrollEnd");

                    // Not enrolled: only the leader can press sign-up, and every other job gets
                    // the urge button instead.
                    if (GuildBattleLogic.Instance.Job == EDGJob.Leader)
                    {
                        m_SignUpButton.interactable = true;
                        m_UrgeButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_SignUpButton.interactable = false;
                        m_UrgeButton.gameObject.SetActive(true);
                    }
                 }

                // Fills the countdown label now, so it has a value before the first Update.
                RefreshTime();
            }
        }

        gameObject.SetActive(true);
    }

    public void SetParent(GBBox parent)
    {
        m_Parent = parent;
    }

    #region 按钮事件
    /// <summary>
    /// Only sends the request; nothing on the panel changes here.
    /// </summary>
    public void OnClickEnrollBtn()
    {
        DanceGroupWarEnrollReq req = new DanceGroupWarEnrollReq();
        ClientNet.SendMessage(req);
    }

    public void OnClickUgreBtn()
    {
        // The one button has two roles matching the label set in ShowView: it opens the dispatch
        // list when enrolled and sends the urge message otherwise.
        if (GuildBattleLogic.Instance.IsEnroll)
        {
            m_Parent.OpenMemberListBox();
        }
        else
        {
            // Posts an urge-leader chat link to the guild channel, then confirms with a tip box.
            string linkStr = ChatLinkData.GenLinkStr(EChatLinkType.UgreGuildLeader, SystemTips.GetTipsContent("GuildBattle_UrgeLeaderEnrollTip"));
            ChatLogic.Instance.SendPlayerChatReq(EChatChannel.DanceGroup, false, 0, linkStr);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("GuildBattle_UrgeSendSuccessTip"), string.Empty, null), null, false);
        }
    }

    public void OnClickCloseBtn()
    {
        HideView();
    }

    //关闭当前窗口
    public void HideView( )
    {
        //发送请求给服务器
        if(m_IsNeedNet)
        {
            DanceGroupWarOpenEnrollUIReq req = new DanceGroupWarOpenEnrollUIReq();
            ClientNet.SendMessage(req);
            gameObject.SetActive(false);
        }
       
        // Runs in both cases, so the parent GBBox is hidden even when no request was sent and this
        // object stayed active.
        m_Parent.HideView();
    }

    public void OnClickTipsBtn()
    {
        //打开提示窗口
        m_Parent.OpenTipBox(SystemTips.GetIntroContent("GuildBattle_EnrollView"));
    }

    #endregion

    //设置过期
    public void SetExpired( )
    {
        // Hides sign-up, urge and timer widgets and shows only the expired marker.
        m_SignUpButton.gameObject.SetActive(false);
        m_UrgeButton.gameObject.SetActive(false);
        m_TimeObj.gameObject.SetActive(false);

        m_ExpiredObj.SetActive(true);
    }

    /// <summary>
    /// Runs every frame while active, so once the countdown is over SetExpired is reapplied on each
    /// frame.
    /// </summary>
    void Update( )
    {
        //如果是未报名界面
        if(!GuildBattleLogic.Instance.IsEnroll)
        {
            if(!RefreshTime())
            {
                SetExpired();
            }
        }
        else
        {
            // Enrolled countdown reached zero: the client moves GuildBattleLogic's State to
            // Prepare itself before closing.
            if(!RefreshTime())
            {
                //关闭当前Gameobject
                GuildBattleLogic.Instance.State = DanceGroupWarPhase.Prepare;
                HideView();
            }
        }
    }

    private bool RefreshTime()
    {
        // Target time depends on enrollment: PrepareBeginTime when enrolled, EnrollEndTime
        // otherwise.
        System.DateTime endTime = GuildBattleLogic.Instance.IsEnroll? GuildBattleLogic.Instance.PrepareBeginTime : GuildBattleLogic.Instance.EnrollEndTime;

        System.TimeSpan span = endTime- ServerTime.Instance.CurServerTime;

        double ttotalSecond = span.TotalSeconds;
        // Returns false and leaves the label alone when the time is zero or past. Example: 3725.8
        // seconds truncates to 3725, giving 1 hour, (3725 - 3600) / 60 = 2 minutes and 5 seconds,
        // shown as "01:02:05". Hours are not wrapped, so 90000 seconds shows "25:00:00".
        if(ttotalSecond > 0)
        {
            int totalhour = (int)ttotalSecond / (1 * 60 * 60);
            int totalmin = ((int)ttotalSecond - totalhour * 60 * 60) / 60;
            int totalSeconds = (int)ttotalSecond - totalhour * 60 * 60 - totalmin * 60;

            m_Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", totalhour, totalmin, totalSeconds);

            return true;
        }

        return false;
    }
}
