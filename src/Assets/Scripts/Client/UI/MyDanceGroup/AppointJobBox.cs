/*
 * Lets the user pick a new job for a dance group member from a collapsible list, and sends the
 * change to the server. InitAppointJobBox fills the buttons with the jobs from ViceLeader to
 * Member, leaving out the member's current job. The modify button animates the list open or
 * closed, and m_IsShow follows through the tween completion callbacks. Confirming sends
 * PlayerChangeMemberJobReq only when the chosen job differs from the member's job.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class AppointJobBox : MonoBehaviour
{
    [SerializeField]
    private GameObject m_JobArrow;
    [SerializeField]
    private GameObject m_JobGroupMask;
    [SerializeField]
    private Text m_PlayerName;
    [SerializeField]
    private Text m_ButtonText;

    [SerializeField]
    private GridLayoutGroup m_GroupLayout;
    [SerializeField]
    private JobButtonElem[] m_JobButtonElems = new JobButtonElem[3] { null, null, null };

    private bool m_IsShow = false;
    private DGMemberInfo m_MemberInfo;
    private EDGJob m_TargetJob;
    /// <summary>
    /// 将成员首次进入舞团后显示的任命职位选框初始化
    /// </summary>
    public void InitAppointJobBox(DGMemberInfo memberInfo)
    {
        m_MemberInfo = memberInfo;
        m_PlayerName.text = memberInfo.name;
        EDGJob targetJob = memberInfo.job;
        m_ButtonText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(targetJob);
        int index = 0;
		// Jobs are taken in enum order and written to consecutive buttons, skipping the current
		// job, so the remaining jobs must fit in m_JobButtonElems.
		for (EDGJob job = EDGJob.ViceLeader; job <= EDGJob.Member; ++job)
        {
            if (job != targetJob)
            {
                m_JobButtonElems[index].SetDGJobButton(job);
                ++index;
            }

        }
        // m_TargetJob starts at the current job, so confirming without a selection sends nothing.
        m_TargetJob = m_MemberInfo.job;
    }

    #region 按钮控制
    /// <summary>
    /// 动态展开下拉框
    /// </summary>
    private void ShowComboBox()
    {
        float totalHeight;
        Vector2 cellSize = m_GroupLayout.cellSize;
        // The height is cell height plus spacing for each button, plus two extra spacings. With
        // cell height 40, spacing 5 and three buttons: (40 + 5) * 3 + 5 * 2 = 145. The width is
        // fixed at 140.
        totalHeight = ((cellSize.y + m_GroupLayout.spacing.y) * (m_JobButtonElems.Length) + (m_GroupLayout.spacing.y) * (2));
        TweenSize.Tween(m_JobGroupMask, new Vector2(140, totalHeight), EaseType.Spring, LoopType.None, 0.4f, ShowFinish);
        TweenRotation.Tween(m_JobArrow, new Vector3(0, 180, 90), true, EaseType.Linear, LoopType.None, 0.2f);
    }
    /// <summary>
    /// 动态收回下拉框
    /// </summary>
    private void HideComboBox()
    {
        TweenSize.Tween(m_JobGroupMask, new Vector2(140, 0), EaseType.Linear, LoopType.None, 0.3f, HideFinish);
        TweenRotation.Tween(m_JobArrow, new Vector3(0, 180, 0), true, EaseType.Linear, LoopType.None, 0.2f);
    }
    /// <summary>
    /// 获取是否显示的回调
    /// </summary>
    private void ShowFinish()
    {
        // m_IsShow changes only when a tween finishes, so during the animation it holds the
        // previous state.
        m_IsShow = true;
    }
    /// <summary>
    /// 获取是否显示的回调
    /// </summary>
    private void HideFinish()
    {
        m_IsShow = false;
    }
    /// <summary>
    /// 修改职位按钮
    /// </summary>
    public void OnModifyJobButton()
    {
        if (!m_IsShow)
        {
            ShowComboBox();
        }
        else
        {
            HideComboBox();
        }
    }
    /// <summary>
    /// 选择指定职位按钮
    /// </summary>
    public void OnSelectJobButton(JobButtonElem jobButton)
    {
        m_TargetJob = jobButton.m_DGJob;
        m_ButtonText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(jobButton.m_DGJob);
        HideComboBox();
    }
    /// <summary>
    /// 确定修改职位
    /// </summary>
    public void OnAffirmModify()
    {
        // While the list is open, a press only collapses it. Once the list is closed, a press
        // sends the request if the job changed and hides the box either way.
        if (!m_IsShow)
        {
            PlayerChangeMemberJobReq memberPostInfo = new PlayerChangeMemberJobReq();
            memberPostInfo.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            memberPostInfo.id = m_MemberInfo.id;
            if (m_MemberInfo.job != m_TargetJob)
            {
                memberPostInfo.job = m_TargetJob;
                ClientNet.SendMessage(memberPostInfo);
            }
            //发协议

            gameObject.SetActive(false);
        }
        else
        {
            HideComboBox();
        }
    }
    /// <summary>
    /// 取消修改职位
    /// </summary>
    public void OnCancelAppointJobBox()
    {
        // The box is hidden only if m_IsShow is already false at this check; HideFinish clears it
        // when the collapse tween completes.
        HideComboBox();
        if (!m_IsShow)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
