/*
 * A reward cell that initialises through CommonItemBrief and shows its VIP label only when the
 * item requires a VIP level above zero.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceRewardItem : CommonItemBrief
{
    [SerializeField] private GameObject m_VipLabel;


    public void InitItem(CommonItemInfo itemInfo)
    {
        InitItem(itemInfo, true, true);
        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
    }
}
