/*
 * Shows the player's own guild battle summary from a WarMainUIDGBaseInfo: resource-level badge,
 * guild icon and name, score progress, star count and remaining challenge times. A null info, or a
 * group id of zero or less, clears these fields but still activates the panel in its empty state.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class GBChallengeInfo : MonoBehaviour
{
    [SerializeField]
    private MyProgress m_MyProgress = null;
    [SerializeField]
    private Text m_GuildName = null;
    [SerializeField]
    private Image m_GuildIcon = null;
    [SerializeField]
    private Image m_ResourecePhase = null;
    /// <summary>
    /// 资源等级对应的标志
    /// </summary>
    [SerializeField]
    private Sprite[] m_ResourceLevelSprites = null;
    /// <summary>
    /// 舞团的得分
    /// </summary>
    [SerializeField]
    private Text m_StarQuantity = null;
    /// <summary>
    /// 剩余挑战次数
    /// </summary>
    [SerializeField]
    private Text m_ChallengeTimes = null;


    /// <summary>
    /// 显示我的挑战信息
    /// </summary>
    /// <param name="info"></param>
    public void ShowView(WarMainUIDGBaseInfo info)
    {
        // Empty state: texts and icons are hidden or cleared, the progress bar is set to 0 of 0,
        // and the panel is still made visible.
        if (info == null || info.groupId <= 0)
        {
            m_ResourecePhase.gameObject.SetActive(false);
            m_GuildIcon.gameObject.SetActive(false);
            m_GuildName.text = string.Empty;
            m_MyProgress.Init(0, 0, null);
            m_ChallengeTimes.gameObject.SetActive(false);
            m_StarQuantity.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            return;
        }
        // Resource levels 1 to 5 map to sprites 0 to 4, and any level above 5 uses the last
        // sprite. With five sprites, a level of 7 shows index 4.
        if (info.resourceLevel <= 0)
        {
            m_ResourecePhase.gameObject.SetActive(false);
        }
        else if (info.resourceLevel > 0 && info.resourceLevel <= 5)
        {
            m_ResourecePhase.gameObject.SetActive(true);
            m_ResourecePhase.sprite = m_ResourceLevelSprites[info.resourceLevel - 1];
        }
        else
        {
            m_ResourecePhase.gameObject.SetActive(true);
            m_ResourecePhase.sprite = m_ResourceLevelSprites[m_ResourceLevelSprites.Length - 1];
        }
        m_GuildIcon.gameObject.SetActive(true);
        // Badge values are one-based here, hence the minus one before the lookup.
        m_GuildIcon.sprite = CommonUI.Instance.GetGuildBadge(info.badge - 1);
        m_GuildName.text = info.groupName;
        m_MyProgress.Init(info.score, info.maxScore, null);
        m_ChallengeTimes.gameObject.SetActive(true);
        int totalTimes = info.totalChallengeTimes;
        int curTimes = info.curChallengeTimes;
        // Used times are capped at the total so that the remaining count cannot go below zero. For
        // example, 6 used of 5 shows 0/5.
        curTimes = Mathf.Min(curTimes, totalTimes);
        m_ChallengeTimes.text = (totalTimes - curTimes) + "/" + totalTimes;
        m_StarQuantity.gameObject.SetActive(true);
        m_StarQuantity.text = info.score.ToString() ; 
        this.gameObject.SetActive(true);
    }

    public void HideView()
    {
        this.gameObject.SetActive(false);
    }
}
