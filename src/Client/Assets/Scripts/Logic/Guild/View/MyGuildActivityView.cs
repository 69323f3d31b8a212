/*
 * Fills a guild activity panel from the cached group data singleton and turns button clicks into
 * either server requests or callbacks supplied by an owning view. SetGuildActivity is the refresh
 * entry point: it reads the sign-in, prosperity, mission, doodle and quest summaries and switches
 * each row between a progress text and a completion image. It then refreshes the guild battle
 * button and the player's own rank, contribution and exploit fields. The sign-in, prosperity,
 * mission and doodle handlers only send a request carrying the player's group id and open nothing
 * themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// 我的帮会界面--我的帮会活动界面
/// </summary>
public class MyGuildActivityView : MonoBehaviour
{
    [SerializeField]
    private Image m_SginInImage;
    [SerializeField]
    private Text m_SginInText;
    [SerializeField]
    private Text m_ActivityText;
    [SerializeField]
    private Image m_ActivityImage;
    [SerializeField]
    private Text m_MissionText;
    [SerializeField]
    private Image m_MissionImage;
    [SerializeField]
    private Text m_TaskText;
    [SerializeField]
    private Image m_TaskImage;
    [SerializeField]
    private Text m_DoodlePercentText;
    [SerializeField]
    private Image m_DoodleImage;
    [SerializeField]
    private Text m_StatusName;
    [SerializeField]
    private Text m_MyContribution;
    [SerializeField]
    private Text m_TotalExploit;
    [SerializeField]
    private Text m_DailyExploit;
    [SerializeField]
    private Button m_DonateBtn;
    [SerializeField]
    private GuildBattleMenuButton m_GuildBattleBtn;

    /// <summary>
    /// Receives tip text that SystemTips resolves by key for each of the three tip buttons; while
    /// it is null, tip clicks are ignored.
    /// </summary>
    private System.Action<string> m_IntroAction;
    private System.Action m_GBWarAction;

    /// <summary>
    /// OnDonateBtnClick passes true to this callback, and nothing runs until SetDonateAction has
    /// stored one.
    /// </summary>
    private System.Action<bool> m_DonateBtnAction { get; set; }

    public void OnClickPeerageTipBtn()
    {
        if (m_IntroAction != null)
        {
            m_IntroAction(SystemTips.GetIntroContent("Guild_Peerage"));
        }
    }

    public void SetDonateAction(System.Action<bool> DonateAction)
    {
        m_DonateBtnAction = DonateAction;
    }

    public void SetIntroAction(System.Action<string> introAciton)
    {
        m_IntroAction = introAciton;
    }

    public void SetGBWarAction(System.Action GBWarAction)
    {
        m_GBWarAction = GBWarAction;
    }

    public void OnClickExploitTipBtn()
    {
        if (m_IntroAction != null)
        {
            m_IntroAction(SystemTips.GetIntroContent("Guild_Exploit"));
        }
    }

    public void OnClickContributionTipBtn()
    {
        if (m_IntroAction != null)
        {
            m_IntroAction(SystemTips.GetIntroContent("Guild_Contribution"));
        }
    }

    public void SetGuildActivity()
    {
        DanceGroupActivityBriefSignInBody sginBody = MyDanceGroupData.s_MyDanceGroupData.GetDGSignInBody();
        if (sginBody.IsRoleSignIn)
        {
            m_SginInImage.enabled = true;
            m_SginInText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextSigned");
        }
        else
        {
            m_SginInImage.enabled = false;
            m_SginInText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextNotSign");
        }

        DanceGroupActivityBriefBoomBody prosperousBody = MyDanceGroupData.s_MyDanceGroupData.GetDGProsperousBody();
        // When the prosperity body is null, both prosperity widgets keep whatever state they had
        // before.
        if (prosperousBody != null)
        {
            // The completion image shows only when the points reach the weekly cap and the cap is
            // positive. With a cap of 0, for example 5 points against 0, the text "5" is shown
            // instead.
            if (prosperousBody.WeeklyBoomPoints >= prosperousBody.maxWeeklyBoomPoints && prosperousBody.maxWeeklyBoomPoints > 0)
            {
                m_ActivityImage.gameObject.SetActive(true);
                m_ActivityText.gameObject.SetActive(false);
            }
            else
            {
                m_ActivityText.gameObject.SetActive(true);
                m_ActivityText.text = prosperousBody.WeeklyBoomPoints.ToString();
                m_ActivityImage.gameObject.SetActive(false);
            }
        }

        DanceGroupActivityBriefMissionBody miissionBody = MyDanceGroupData.s_MyDanceGroupData.GetDGMissionBody();
        if (miissionBody != null)
        {
            // Three of three missions shows the image and two of three shows "2/3". Zero of zero
            // shows "0/0", because TotalCount must be positive for the completed state.
            if (miissionBody.CompletedCount >= miissionBody.TotalCount && miissionBody.TotalCount > 0)
            {
                m_MissionImage.gameObject.SetActive(true);
                m_MissionText.gameObject.SetActive(false);
            }
            else
            {
                m_MissionImage.gameObject.SetActive(false);
                m_MissionText.gameObject.SetActive(true);
                m_MissionText.text = miissionBody.CompletedCount + "/" + miissionBody.TotalCount;
            }
        }
        else
        {
            // Only the image component is disabled here, so the mission text keeps its previous
            // content.
            m_MissionImage.enabled = false;
            Debug.LogError("DGMissionBody is Null!");
        }

        DanceGroupActivityBriefDoodleBody doodleBody = MyDanceGroupData.s_MyDanceGroupData.GetDoodleBody();
        if (doodleBody != null)
        {
            // The doodle row has no completed state: when data exists it always shows the
            // percentage text and hides the image, so 40 becomes "40%".
            m_DoodlePercentText.text = doodleBody.CompletedPercent + "%";
            m_DoodleImage.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("DGDoodleBody is Null!");
        }

        DanceGroupActivityBriefQuestBody questBody = MyDanceGroupData.s_MyDanceGroupData.GetBriefQuestBody();
        if(questBody != null)
        {
            // Quests follow the mission rule, so 0 of 0 shows "0/0" rather than the completion
            // image.
            if (questBody.CompletedCount >= questBody.TotalCount && questBody.TotalCount > 0)
            {
                m_TaskImage.gameObject.SetActive(true);
                m_TaskText.gameObject.SetActive(false);
            }
            else
            {
                m_TaskImage.gameObject.SetActive(false);
                m_TaskText.gameObject.SetActive(true);
                m_TaskText.text = questBody.CompletedCount + "/" + questBody.TotalCount;
            }
        }
        else
        {
            Debug.LogError("DGQuestBody is Null!");
        }
        // The battle button and personal info are refreshed after the activity rows. A missing
        // doodle, mission or quest body only logs, so these calls still run.
        RefreshGBWarObj();
        OnSetGuildSelfInfo();
    }

    public void OnSetGuildSelfInfo()
    {
        DGMemberInfo memberInfo = MyDanceGroupData.s_MyDanceGroupData.GetMyDGMemberInfo();
        m_StatusName.text = memberInfo.statusName;
        // DailyExploit is read from the group data object itself, while the other three values
        // come from the member record.
        m_DailyExploit.text = MyDanceGroupData.s_MyDanceGroupData.DailyExploit.ToString();
        m_MyContribution.text = memberInfo.contribution.ToString();
        m_TotalExploit.text = memberInfo.merits.ToString();
    }

    public void OnShowSignInBox()
    {
        GetDGActivitySignInInfoReq msg = new GetDGActivitySignInInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        // Asks for the first page of sign-in records.
        msg.PageIndex = 1;
        ClientNet.SendMessage(msg);
    }

    public void OnShowActivityBox()
    {
        GetDGActivityBoomInfoReq msg = new GetDGActivityBoomInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);
    }

    public void OnShowMission()
    {
        GetDGActivityMissionInfoReq msg = new GetDGActivityMissionInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);
    }

    public void OnShowDoodle()
    {
        GetDGActivityDoodleInfoReq msg = new GetDGActivityDoodleInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);
    }

    public void OnShowGBWar()
    {
        if(m_GBWarAction != null)
        {
            m_GBWarAction();
        }
    }

    public void OnShowEnvelopeView()
    {
        // Uses a broadcast event rather than a direct call, so this view holds no reference to
        // whatever shows the envelope view.
        EventManager.BroadcastU2UEvent<bool, int>("U2U_Guild_OnShowEnveopeView", false, 0, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnShowQuest()
    {
        UIManager.ShowUISync(EWndID.UI_Quest, EQuestFIlterType.Daily);
    }

    public void OnDonateBtnClick()
    {
        if (m_DonateBtnAction != null)
        {
            m_DonateBtnAction(true);
        }
    }

    private void RefreshGBWarObj()
    {
        // The state is copied when the button is at Prepare, at the enum default, or differs from
        // the logic state. Because any difference triggers the copy, the button always ends equal
        // to GuildBattleLogic's state. The re-assignment at Prepare or the default only matters if
        // the setter does more than store the value.
        if (m_GuildBattleBtn.GuildBattleState == DanceGroupWarPhase.Prepare || m_GuildBattleBtn.GuildBattleState == default(DanceGroupWarPhase)
            || m_GuildBattleBtn.GuildBattleState != GuildBattleLogic.Instance.State)
        {
            m_GuildBattleBtn.GuildBattleState = GuildBattleLogic.Instance.State;
        }

        if (GuildBattleLogic.Instance.State == DanceGroupWarPhase.Start)
        {
            // The countdown is the seconds from the current server time to StartEndTime, truncated
            // to an int and clamped at 0. For example, 90.7 seconds left shows 90, and a time
            // already passed shows 0.
            m_GuildBattleBtn.SetTimeText(Mathf.Max((int)GuildBattleLogic.Instance.StartEndTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0));
        }
    }
}
