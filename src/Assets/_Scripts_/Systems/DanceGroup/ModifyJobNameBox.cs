/*
 * A dialog for renaming the five dance-group job titles. SetModifyJobBox fills the five input
 * fields from the names stored in MyDanceGroupData, or blanks them, depending on whether
 * m_AppointModifyJobName holds entries from an earlier submit. OnAffirmModify checks each field's
 * length, puts the accepted titles into that dictionary and sends them with the player's group id
 * in a PlayerRenameDGJobNameReq. OnDefaultButton sends all five default titles from SystemTips
 * instead. Each action ends by deactivating the box's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Collections.Generic;

/// <summary>
/// 修改舞团职务名称
/// </summary>
public class ModifyJobNameBox : MonoBehaviour
{
    /// <summary>
    /// 团长职务
    /// </summary>
    [SerializeField]
    UnityEngine.UI.InputField m_LeaderText;

    /// <summary>
    /// 副团长
    /// </summary>
    [SerializeField]
    UnityEngine.UI.InputField m_ViceLeaderText;

    /// <summary>
    /// 舞团经理
    /// </summary>
    [SerializeField]
    UnityEngine.UI.InputField m_MangerText;

    /// <summary>
    /// 舞团精英
    /// </summary>
    [SerializeField]
    UnityEngine.UI.InputField m_EliteText;

    /// <summary>
    /// 舞团成员
    /// </summary>
    [SerializeField]
    UnityEngine.UI.InputField m_MemberText;

    /// <summary>
    /// 记录需要修改的职务名字
    /// </summary>
    Dictionary<EDGJob, string> m_AppointModifyJobName = new Dictionary<EDGJob, string>();

    /// <summary>
    /// 设置修改舞团名字界面职务名称
    /// </summary>
    public void SetModifyJobBox()
    {
        // The dictionary has entries only after an earlier OnAffirmModify or OnDefaultButton added
        // some. In that case the fields show the stored names; otherwise, as on first opening,
        // they are blanked.
        if (m_AppointModifyJobName.Count != 0)
        {
            // GetDGJobName returns null for a job that has no stored name.
            m_LeaderText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.Leader);
            m_ViceLeaderText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.ViceLeader);
            m_MangerText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.Manager);
            m_EliteText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.Elite);
            m_MemberText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.Member);
        }
        else
        {
            m_LeaderText.text = string.Empty;
            m_ViceLeaderText.text = string.Empty;
            m_MangerText.text = string.Empty;
            m_EliteText.text = string.Empty;
            m_MemberText.text = string.Empty;
        }
    }

    /// <summary>
    /// 取消修改
    /// </summary>
    public void OnCloseModifyJobNameBox()
    {
        // Only hides the box. The typed text and m_AppointModifyJobName stay as they are until the
        // next SetModifyJobBox call or submit.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确定修改
    /// </summary>
    public void OnAffirmModify()
    {
        // Cleared first so the request carries only this submit's titles. Dictionary.Add below
        // would throw on a job key left over from an earlier submit.
        m_AppointModifyJobName.Clear();

        // When all five fields are empty, a tip is shown and the box closes without sending
        // anything.
        if (m_LeaderText.text.Length == 0 &&
            m_ViceLeaderText.text.Length == 0 &&
            m_EliteText.text.Length == 0 &&
            m_MangerText.text.Length == 0 &&
            m_MemberText.text.Length == 0)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameEmpty"), string.Empty, null), null, false);
            this.gameObject.SetActive(false);
        }
        else
        {
            // Every field follows the same rule. Empty means that title is left out of the
            // request, 1 to 8 characters means it is added, and more than 8 aborts the whole
            // submit. Length counts UTF-16 code units, so "Captain" (7) passes and "Commander" (9)
            // fails.
            if (m_LeaderText.text.Length > 0 && m_LeaderText.text.Length <= 8)
            {
                m_AppointModifyJobName.Add(EDGJob.Leader, m_LeaderText.text);
            }
            else if (m_LeaderText.text.Length > 8)
            {
                // For a title that is too long, the field is cleared, the box closes and no
                // request is sent, even if earlier fields were valid. Those earlier entries stay
                // in the dictionary.
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameLengthTooLong"), string.Empty, null), null, false);
                m_LeaderText.text = string.Empty;
                this.gameObject.SetActive(false);
                return;
            }

            if (m_ViceLeaderText.text.Length > 0 && m_ViceLeaderText.text.Length <= 8)
            {
                m_AppointModifyJobName.Add(EDGJob.ViceLeader, m_ViceLeaderText.text);
            }
            else if (m_ViceLeaderText.text.Length > 8)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameLengthTooLong"), string.Empty, null), null, false);
                m_ViceLeaderText.text = string.Empty;
                this.gameObject.SetActive(false);
                return;
            }

            if (m_MangerText.text.Length > 0 && m_MangerText.text.Length <= 8)
            {
                m_AppointModifyJobName.Add(EDGJob.Manager, m_MangerText.text);
            }
            else if (m_MangerText.text.Length > 8)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameLengthTooLong"), string.Empty, null), null, false);
                m_MangerText.text = string.Empty;
                this.gameObject.SetActive(false);
                return;
            }

            if (m_EliteText.text.Length > 0 && m_EliteText.text.Length <= 8)
            {
                m_AppointModifyJobName.Add(EDGJob.Elite, m_EliteText.text);
            }
            else if (m_EliteText.text.Length > 8)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameLengthTooLong"), string.Empty, null), null, false);
                m_EliteText.text = string.Empty;
                this.gameObject.SetActive(false);
                return;
            }

            if (m_MemberText.text.Length > 0 && m_MemberText.text.Length <= 8)
            {
                m_AppointModifyJobName.Add(EDGJob.Member, m_MemberText.text);
            }
            else if (m_MemberText.text.Length > 8)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ModifyJobNameLengthTooLong"), string.Empty, null), null, false);
                m_MemberText.text = string.Empty;
                this.gameObject.SetActive(false);
                return;
            }

            // Only the filled-in jobs are sent. For example, if only the Leader and Member fields
            // hold text, the request names just those two.
            PlayerRenameDGJobNameReq req = new PlayerRenameDGJobNameReq();
            req.dictJobName = m_AppointModifyJobName;
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(req);
        }
        // Reached after sending. The all-empty branch has already hidden the box, so this only
        // repeats it for that case.
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// 默认按钮点击
    /// </summary>
    public void OnDefaultButton()
    {
        // Any pending titles are replaced by the five defaults, so this request always names every
        // job.
        if (m_AppointModifyJobName != null)
        {
            m_AppointModifyJobName.Clear();
        }
        // The defaults come from SystemTips text keys, not from the input fields, so nothing typed
        // in the box is checked or sent here.
        m_AppointModifyJobName.Add(EDGJob.Leader, SystemTips.GetTipsContent("Guild_DefaultLeaderName"));
        m_AppointModifyJobName.Add(EDGJob.ViceLeader, SystemTips.GetTipsContent("Guild_DefaultViceLeaderName"));
        m_AppointModifyJobName.Add(EDGJob.Manager, SystemTips.GetTipsContent("Guild_DefaultManagerName"));
        m_AppointModifyJobName.Add(EDGJob.Elite, SystemTips.GetTipsContent("Guild_DefaultEliteName"));
        m_AppointModifyJobName.Add(EDGJob.Member, SystemTips.GetTipsContent("Guild_DefaultMemberName"));
        PlayerRenameDGJobNameReq req = new PlayerRenameDGJobNameReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        req.dictJobName = m_AppointModifyJobName;
        ClientNet.SendMessage(req);

        this.gameObject.SetActive(false);
    }
}
