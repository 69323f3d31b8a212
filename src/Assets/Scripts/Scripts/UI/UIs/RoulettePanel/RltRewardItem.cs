/*
 * Draws one roulette reward tile on top of CommonItemBrief. The base class shows the item from its
 * id, count and remaining time. This class picks the background by reward type and shows a VIP
 * label when the item has a VIP level requirement. For VIP slots, a locked overlay with an unlock
 * tip covers the tile when the main player does not meet the tier. The item atlas is released when
 * the tile is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;
using System;

public class RltRewardItem : CommonItemBrief
{
    [SerializeField]
    GameObject m_NotOpenObj;
    [SerializeField]
    Text m_NotOpenTip;
    [SerializeField]
    Image m_BkgImg;
    [SerializeField]
    Sprite m_NormalBkgSprite;
    [SerializeField]
    Sprite m_VipBkgSprite;
    [SerializeField]
    Sprite m_SpecialBkgSprite;
    [SerializeField]
    GameObject m_VipLabel;

    /// <summary>
    /// Position of this tile in the reward list it was created from.
    /// </summary>
    public int Index { get; private set; }

    public void InitItem(ItemAddInfo itemInfo, ERltRewardType rewardType, int index)
    {
        base.InitItem(new CommonItemInfo { ItemId = itemInfo.ItemId, Count = itemInfo.ItemCount, LeftTime = itemInfo.ItemDuration }, true);

        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
        switch(rewardType)
        {
            case ERltRewardType.Normal:
                m_BkgImg.sprite = m_NormalBkgSprite;
                m_NotOpenObj.gameObject.SetActive(false);
                break;
            case ERltRewardType.Special:
                m_BkgImg.sprite = m_SpecialBkgSprite;
                m_NotOpenObj.gameObject.SetActive(false);
                break;
            case ERltRewardType.Vip1:
                m_BkgImg.sprite = m_VipBkgSprite;
                // Locked only for players who are not VIP at all.
                m_NotOpenObj.gameObject.SetActive(!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip);
                m_NotOpenTip.text = SystemTips.GetTipsContent("Roulette_Vip1Open");
                break;
            case ERltRewardType.Vip3:
                m_BkgImg.sprite = m_VipBkgSprite;
                // Locked for non-VIP players and for VIP levels below 3; for example, VIP level 2
                // shows the overlay.
                m_NotOpenObj.gameObject.SetActive(!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip || GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel < 3);
                m_NotOpenTip.text = SystemTips.GetTipsContent("Roulette_Vip3Open");
                break;
            // Unknown reward types leave the background and overlay as they were on the prefab.
            default:
                break;
        }
        Index = index;
    }

    void OnDestroy()
    {
        base.ReleaseAtlas();
    }
}
