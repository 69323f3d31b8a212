/*
 * One row of a guild list. InitItem fills the badge, name, level, member count and leader from the
 * group's base info, and resets the applied and selected states. A click reports the guild and the
 * row index to the list's callback. The apply button sends a join or a cancel request depending on
 * HasApplied. Setting IsSelected calls the selection callback only on a change from unselected to
 * selected.
 */
using System;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class GuildListItem : MonoBehaviour
{
    [SerializeField]
    private Image m_BadgeImg;
    [SerializeField]
    private Text m_GuildNameTxt;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private Text m_CountTxt;
    [SerializeField]
    private Text m_LeaderTxt;
    [SerializeField]
    private Image m_HighlightImg;
    [SerializeField]
    private Image m_SelectedImg;
    [SerializeField]
    private Text m_ApplyBtnTxt;

    private DanceGroupBaseInfo m_GuildInfo;
    private int m_Index;
    private bool m_HasApplied;
    private bool m_IsSelected;
    private Action<DanceGroupBaseInfo, int> m_OnItemClick;
    private Action<DanceGroupBaseInfo> m_OnItemSelected;

    public uint GuildId
    {
        // Returns 0 before InitItem has given the row a guild.
        get { return null != m_GuildInfo ? m_GuildInfo.id : 0; }
    }

    public bool HasApplied
    {
        get { return m_HasApplied; }
        set
        {
            m_HasApplied = value;
            // Only changes the button text; OnApplyBtnClick reads this flag to pick its request,
            // and the row itself never changes the flag after sending.
            m_ApplyBtnTxt.text = value ? SystemTips.GetTipsContent("Guild_ApplyBtnTextCancel")
                                        : SystemTips.GetTipsContent("Guild_ApplyBtnTextApply");
        }
    }

    public bool IsSelected
    {
        get { return m_IsSelected; }
        set
        {
            // False to true fires the callback; true to true, or anything to false, does not, so
            // selecting the row again stays silent.
            bool becomeSelected = value && !m_IsSelected;
            m_IsSelected = value;
            m_SelectedImg.gameObject.SetActive(value);
            if (becomeSelected && m_OnItemSelected != null)
            {
                m_OnItemSelected(m_GuildInfo);
            }
        }
    }

    public void InitItem(DanceGroupOverallInfoBody itemInfo, Action<DanceGroupBaseInfo, int> onItemClick, int index, Action<DanceGroupBaseInfo> onItemSelected, bool isHighlight)
    {
        m_GuildInfo = itemInfo.GroupBaseInfo;
        m_Index = index;
        m_OnItemClick = onItemClick;
        m_OnItemSelected = onItemSelected;

        // badgeIndex is treated as one-based: index 1 asks GetGuildBadge for entry 0.
        m_BadgeImg.sprite = CommonUI.Instance.GetGuildBadge(m_GuildInfo.badgeIndex - 1);
        m_GuildNameTxt.text = m_GuildInfo.name;
        m_LevelTxt.text = "LV." + m_GuildInfo.level;
        m_CountTxt.text = m_GuildInfo.memberCount + "/" + m_GuildInfo.MaxMemberCount;
        m_LeaderTxt.text = m_GuildInfo.leaderName;
        m_HighlightImg.gameObject.SetActive(isHighlight);
        HasApplied = false;
        // Set through the field rather than IsSelected, so resetting a reused row never fires the
        // selection callback.
        m_IsSelected = false;
        m_SelectedImg.gameObject.SetActive(false);
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnClick()
    {
        if (m_OnItemClick != null)
        {
            m_OnItemClick(m_GuildInfo, m_Index);
        }
    }

    public void OnApplyBtnClick()
    {
        if (HasApplied)
        {
            PlayerCancelApplyJoinDanceGroupReq msg = new PlayerCancelApplyJoinDanceGroupReq();
            msg.id = m_GuildInfo.id;
            ClientNet.SendMessage(msg);
        }
        else
        {
            PlayerApplyJoinDanceGroupReq msg = new PlayerApplyJoinDanceGroupReq();
            msg.id = m_GuildInfo.id;
            ClientNet.SendMessage(msg);
        }
    }
}
