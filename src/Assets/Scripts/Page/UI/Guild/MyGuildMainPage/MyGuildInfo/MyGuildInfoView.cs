/*
 * Fills the guild info panel from the local guild data. InitGuildInfo writes every text field, the
 * badge sprite and the honor bar, then chooses which management buttons appear from the player's
 * job and authority set. The smaller Set methods let callers update one part later, such as
 * swapping the dismiss and cancel buttons or replacing the summary and announcement text, without
 * rereading everything. The edit buttons open the shared text editor in summary or announcement
 * mode.
 */
using Protocols;
using UnityEngine;

public class MyGuildInfoView : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image m_GuildBadge;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildName;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildID;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildLevel;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildLeaderName;
    [SerializeField]
    private UnityEngine.UI.Text m_CreateTime;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildMemberCount;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildResource;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildRankText;
    [SerializeField]
    private UnityEngine.UI.Text m_GuildActivity;
    [SerializeField]
    private UnityEngine.UI.Text m_Summary;
    [SerializeField]
    private UnityEngine.UI.Text m_Announcement;
    [SerializeField]
    private UnityEngine.UI.Text m_HonorPecent;
    [SerializeField]
    private GameObject m_ModifyBadgeButton;
    [SerializeField]
    private GameObject m_ModifySummaryButton;
    [SerializeField]
    private GameObject m_ModifyAnnouncementButton;
    [SerializeField]
    private UnityEngine.UI.Button m_MangerJobButton;
    [SerializeField]
    private GameObject m_DissmissGuild;
    [SerializeField]
    private GameObject m_CancelDismiss;
    [SerializeField]
    private GameObject m_ExitGuild;
    [SerializeField]
    private ModifyTextView m_ModifyTextView;
    [SerializeField]
    private RectTransform m_ProgressMask;
    [SerializeField]
    private Sprite[] m_BadgeSprites;

    public void InitGuildInfo()
    {
        BasicDanceGroup mydg = MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo();
        m_GuildName.text = mydg.DanceGroupInfo.name;
        // badgeIndex is one-based, so it must lie from 1 to the sprite array length; index 1 picks
        // the first sprite.
        m_GuildBadge.sprite = m_BadgeSprites[mydg.DanceGroupInfo.badgeIndex - 1];
		m_GuildID.text = mydg.DanceGroupInfo.id.ToString();
        m_GuildLevel.text = mydg.DanceGroupInfo.level.ToString();
        m_GuildLeaderName.text = mydg.DanceGroupInfo.leaderName;
        m_CreateTime.text = mydg.DanceGroupInfo.createTime.ToString("yyyy-MM-dd");
		// Shows current over maximum members, for example 12/50.
		m_GuildMemberCount.text = mydg.DanceGroupInfo.memberCount + "/" + mydg.DanceGroupInfo.MaxMemberCount;
        m_GuildResource.text = mydg.DanceGroupInfo.resource.ToString();

        m_HonorPecent.text = mydg.DanceGroupInfo.curHonor + "/" + mydg.DanceGroupInfo.maxHonor;
        float progress = 0;
        // A zero maximum leaves progress at 0 instead of producing a non-finite ratio.
        if (mydg.DanceGroupInfo.maxHonor != 0)
        {
            progress = (float)mydg.DanceGroupInfo.curHonor / (float)mydg.DanceGroupInfo.maxHonor;
        }

        // The bar's full width is 312 units: curHonor 50 of maxHonor 200 gives 0.25, so a width of
        // 78, while the height is kept.
        m_ProgressMask.sizeDelta = new Vector2(312 * progress, m_ProgressMask.sizeDelta.y);
		
		int rank = mydg.DanceGroupInfo.rank;
		m_GuildRankText.text = rank.ToString();
        m_GuildActivity.text = mydg.DanceGroupInfo.lastWeekBoom.ToString();
        m_Summary.text = mydg.DanceGroupInfo.summary;
        m_Announcement.text = mydg.DanceGroupInfo.announcement;
        
        // Only the leader can use the job management button; every other job sees it disabled.
        m_MangerJobButton.interactable = MyDanceGroupData.s_MyDanceGroupData.GetMyDGMemberInfo().job == EDGJob.Leader;

        // Members allowed to dismiss never get the exit button here; Normal shows dismiss,
        // Dismissing shows cancel, and any other status leaves the three buttons as they were.
        if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(Protocols.EDGJobAuthority.DismissDanceGroup))
        {
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.GroupStatus == Protocols.DanceGroupStatus.Normal)
            {
                m_DissmissGuild.SetActive(true);
                m_ExitGuild.SetActive(false);
                m_CancelDismiss.SetActive(false);
            }
            else if (MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.GroupStatus == Protocols.DanceGroupStatus.Dismissing)
            {
                m_DissmissGuild.SetActive(false);
                m_ExitGuild.SetActive(false);
                m_CancelDismiss.SetActive(true);
            }
        }
        else
        {
            // Without that authority the exit button shows and the cancel button is left
            // untouched.
            m_DissmissGuild.SetActive(false);
            m_ExitGuild.SetActive(true);
        }

        SetModifyBadge();
        SetModifySummary();
        SetModifyAnnouncement();
    }

    public void SetModifyBadge()
    {
        m_ModifyBadgeButton.SetActive(MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(Protocols.EDGJobAuthority.ModifyBadge));
    }

    /// <summary>
    /// Shows cancel in place of dismiss; the exit button keeps its current state, as in the method
    /// below.
    /// </summary>
    public void SetDismissDGButton()
    {
        m_DissmissGuild.SetActive(false);
        m_CancelDismiss.SetActive(true);
    }

    public void SetCanleDismissDGButton()
    {
        m_DissmissGuild.SetActive(true);
        m_CancelDismiss.SetActive(false);
    }

    public void SetModifySummary()
    {
        m_ModifySummaryButton.SetActive(MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(Protocols.EDGJobAuthority.ModifySummary));
    }

    public void SetModifyAnnouncement()
    {
        m_ModifyAnnouncementButton.SetActive(MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(Protocols.EDGJobAuthority.ModifyAnnouncement));
    }

    /// <summary>
    /// Only updates the label; the stored guild data is not changed here.
    /// </summary>
    public void SetDGSummary(string contact)
    {
        m_Summary.text = contact;
    }

    public void SetAnnouncement(string contact)
    {
        m_Announcement.text = contact;
    }

    /// <summary>
    /// Opens the shared text editor in summary mode; the announcement handler below does the same
    /// in announcement mode.
    /// </summary>
    public void OnClickModifySummary()
    {
        m_ModifyTextView.ShowView(EModifyType.DGModifySummary);
    }

    public void OnClickModifyAnnouncement()
    {
        m_ModifyTextView.ShowView(EModifyType.DGModifyAnnouncement);
    }
}
