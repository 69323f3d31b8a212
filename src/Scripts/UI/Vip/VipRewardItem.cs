/*
 * A reward slot that works like its base, but also shows a VIP label when the item's static data
 * requires a VIP level above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class VipRewardItem : CommonItemBrief
{
    [SerializeField]
    private GameObject m_VipLabel = null;

    public override void InitItem(CommonItemInfo itemInfo, bool showModel = true, bool canBuy = true)
    {
        base.InitItem(itemInfo, showModel, canBuy);
        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
    }
}
