/*
 * Item brief for the exchange popup that also shows a VIP label when the item's static data
 * requires a VIP level above 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarDanceExgBoxItem : CommonItemBrief
{
    [SerializeField]
    GameObject m_VipLabel;
    public void InitItem(CommonItemInfo itemInfo)
    {
        base.InitItem(itemInfo, true, true);
        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
    }
}
