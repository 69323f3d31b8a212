/*
 * Shows a reward slot in the rank list, adding to CommonItemBrief a drawn marker, a VIP label for
 * items needing a VIP level above zero, and a time-limited label when the item's Timeout is not
 * the maximum date.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarDanceRankRewardItem : CommonItemBrief
{
    [SerializeField] private GameObject m_VipLabel;
    [SerializeField] private GameObject m_TimeLimited;
    [SerializeField] private GameObject m_IsDrawnObj;

    private bool m_IsDrawn = false;

    /// <summary>
    /// The setter keeps the flag and its marker object in step.
    /// </summary>
    public bool IsDrawn
    {
        get
        {
            return m_IsDrawn;
        }
        set
        {
            m_IsDrawn = value;
            m_IsDrawnObj.SetActive(value);
        }
    }

    public void InitItem(CommonItemInfo itemInfo, bool isDrawn = false)
    {
        InitItem(itemInfo, true, true);
        IsDrawn = isDrawn;
        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
        m_TimeLimited.SetActive(ItemStaticData != null && !GlobalFunc.IsMaxDateTime(ItemStaticData.Timeout));
    }
}
