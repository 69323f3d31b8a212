/*
 * Shows the daily rewards for one VIP level and lets the player claim them. SetVisible(true) picks
 * the level to show, and RefreshDailyRewardInfo then fills reward slots from static data, sets the
 * claim button state and moves the reward image. Clicking the button sends a claim request and
 * starts a network wait. The response reaches the panel through listeners that exist only while it
 * is enabled; it stops the wait and refreshes the button. Reward slots are pooled and reused each
 * time the panel opens, and surplus slots are hidden.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using StaticData;

public class VipDailyRewardInfo : MonoBehaviour
{
    /// <summary>
    /// Pool of reward slot components. It grows in CheckCreateUpgradeRewardItem and never shrinks;
    /// entries past the current reward count are deactivated, not destroyed.
    /// </summary>
    private List<VipRewardItem> m_VipDailyRewardItems = new List<VipRewardItem>();

    [SerializeField]
    private GameObject m_RewardPrefab = null;
    [SerializeField]
    private RectTransform m_ItemContainer = null;
    [SerializeField]
    private Image m_VipImg = null;
    [SerializeField]
    private Image m_VipDailyRewardImg = null;
    [SerializeField]
    private Button m_VipDailyRewardBtn = null;
    [SerializeField]
    private Text m_OpenVipTipText = null;
    [SerializeField]
    private Text m_VipDailyRewardBtnText = null;
    [SerializeField]
    private Text m_TitleText = null;

    /// <summary>
    /// Keeps OnEnable and OnDisable from adding or removing the same listeners twice.
    /// </summary>
    private bool m_IsEventsRegistered = false;
    /// <summary>
    /// VIP level whose rewards are on show, set in SetVisible before each refresh.
    /// </summary>
    private int m_CurShowVipLevel = 0;
    /// <summary>
    /// Reward list for m_CurShowVipLevel, already resolved for the player's sex; its count decides
    /// how many slots are active.
    /// </summary>
    private List<GameItemBase> m_UpgradeRewards = null;

    public void SetVisible(bool flag)
    {
        if (flag)
        {
            m_TitleText.text = SystemTips.GetTipsContent("Vip_DailyRewardInfoTitle");
            // Example: VipLevel 20 shows level 16 and VipLevel 5 shows 5. A player with IsVip
            // false and VipLevel 0 is shown level 1.
            if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip || GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel != 0)
            {
                m_CurShowVipLevel = GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel <= 16
                    ? GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel : 16;
            }
            else
            {
                m_CurShowVipLevel = 1;
            }
            // Content is filled before SetActive, so the panel is already populated when it
            // becomes visible.
            RefreshDailyRewardInfo();
        }
        else
        {
            // On hide, each pooled slot releases its atlas, but it stays in the pool for the next
            // opening.
            for (int i = 0; i < m_VipDailyRewardItems.Count; i++)
            {
                m_VipDailyRewardItems[i].ReleaseAtlas();
            }
        }
        // Toggling activation runs OnEnable or OnDisable, which add or remove the response
        // listeners.
        gameObject.SetActive(flag);
    }

    public void OnCloseView()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The request has no fields. The wait started here ends in HandleVipEveryDayRewardRsp.
    /// </summary>
    public void OnClickVipDailyRewardBtn()
    {
        PlayerGetVipEveryDayRewardReq req = new PlayerGetVipEveryDayRewardReq();
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_VIPEVERYDAY_REWARD_RSP);
    }

    private void OnEnable()
    {
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;
            EventManager.AddL2UEventListener("L2U_Vip_PlayerGetVipEveryDayRewardRsp", HandleVipEveryDayRewardRsp);
            EventManager.AddL2UEventListener<EVipRewardType>("L2U_Vip_PlayerCheckGetRewardRsp", HandleCheckGetRewardRsp);
        }
    }

    private void OnDisable()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            EventManager.RemoveL2UEventListener("L2U_Vip_PlayerGetVipEveryDayRewardRsp", HandleVipEveryDayRewardRsp);
            EventManager.RemoveL2UEventListener<EVipRewardType>("L2U_Vip_PlayerCheckGetRewardRsp", HandleCheckGetRewardRsp);
        }
    }

    /// <summary>
    /// Rebuilds the slots for the shown level, then the button state, then the level badge and its
    /// related layout.
    /// </summary>
    private void RefreshDailyRewardInfo()
    {
        RefreshDaliyRewardItems(m_CurShowVipLevel);
        RefreshGetRewardStatus();
        m_VipImg.sprite = CommonUI.Instance.GetVipSmallSprite(true, m_CurShowVipLevel);
        m_VipImg.SetNativeSize();
        // Levels below 10 place the daily reward image at x 43; levels 10 and above place it at x
        // 58.
        if (m_CurShowVipLevel < 10)
        {
            m_VipDailyRewardImg.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(43.0f, 0.0f, 0.0f);
        }
        else
        {
            m_VipDailyRewardImg.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(58.0f, 0.0f, 0.0f);
        }

        // The tip asking the player to open VIP appears only for non-VIP players, whatever level
        // is shown.
        if (!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
        {
            m_OpenVipTipText.text = SystemTips.GetTipsContent("Vip_OpenVipToGetDailyRewardTip");
            m_OpenVipTipText.gameObject.SetActive(true);
        }
        else
        {
            m_OpenVipTipText.gameObject.SetActive(false);
        }
    }

    private void RefreshDaliyRewardItems(int curShowVipLevel)
    {
        // Static data is looked up by VIP level. Male and female reward lists are both given, and
        // GetRewardItems chooses one by the player's Sex.
        VIPStaticData vipSD = StaticDataVisitor.Instance.GetDataById<VIPStaticData>(curShowVipLevel);
        m_UpgradeRewards = RewardItem.CreateAndFill(vipSD.VipDailyRewardMale,
            vipSD.VipDailyRewardFemale).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        CheckCreateUpgradeRewardItem();
    }

    /// <summary>
    /// Example: with 5 pooled slots and 3 rewards, slots 3 and 4 are hidden. With 2 slots and 4
    /// rewards, 2 new slots are instantiated. The loop below then fills the first 3 or 4 slots.
    /// </summary>
    private void CheckCreateUpgradeRewardItem()
    {
        if (m_VipDailyRewardItems.Count > m_UpgradeRewards.Count)
        {
            for (int i = m_UpgradeRewards.Count; i < m_VipDailyRewardItems.Count; i++)
            {
                m_VipDailyRewardItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int count = m_VipDailyRewardItems.Count;
            for (int i = count; i < m_UpgradeRewards.Count; i++)
            {
                GameObject itemGO = Instantiate(m_RewardPrefab) as GameObject;
                m_VipDailyRewardItems.Add(itemGO.GetComponent<VipRewardItem>());
            }
        }

        for (int i = 0; i < m_UpgradeRewards.Count; i++)
        {
            VipRewardItem item = m_VipDailyRewardItems[i];
            item.gameObject.SetActive(true);
            Transform itemTran = item.gameObject.transform;
            // Slots are reparented into the container each time and their position and scale are
            // reset, since new instances from Instantiate start unparented.
            itemTran.SetParent(m_ItemContainer);
            itemTran.localPosition = Vector3.zero;
            itemTran.localScale = Vector3.one;
            // Normal and Resource items are cast to their own types, but both build the same
            // CommonItemInfo from id, count and duration.
            if (m_UpgradeRewards[i].catalog == EItemCatalogues.Normal)
            {
                GameNormalItem rewardItem = (GameNormalItem)m_UpgradeRewards[i];
                item.InitItem(new CommonItemInfo()
                {
                    ItemId = rewardItem.ItemId,
                    Count = rewardItem.ItemCount,
                    LeftTime = rewardItem.ItemDuration
                }, true, false);
                item.SetViewVisible(true);
            }
            else if (m_UpgradeRewards[i].catalog == EItemCatalogues.Resource)
            {
                GameResourceItem rewardItem = (GameResourceItem)m_UpgradeRewards[i];
                item.InitItem(new CommonItemInfo()
                {
                    ItemId = rewardItem.ItemId,
                    Count = rewardItem.ItemCount,
                    LeftTime = rewardItem.ItemDuration
                }, true, false);
                item.SetViewVisible(true);
            }
        }
    }

    /// <summary>
    /// VIP and not yet claimed: the button is interactable, shows the get text and ButtonScale is
    /// on. VIP and already claimed: the button is disabled with the "have got" text. Non-VIP: the
    /// button is disabled but still shows the get text.
    /// </summary>
    private void RefreshGetRewardStatus()
    {
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
        {
            m_VipDailyRewardBtn.interactable = !VipLogic.Instance.VipGetDailyReward;
            if (VipLogic.Instance.VipGetDailyReward)
            {
                m_VipDailyRewardBtnText.text = SystemTips.GetTipsContent("All_HaveGet");
                m_VipDailyRewardBtn.gameObject.GetComponent<ButtonScale>().enabled = false;
            }
            else
            {
                m_VipDailyRewardBtnText.text = SystemTips.GetTipsContent("Vip_GetDailyRewardText");
                m_VipDailyRewardBtn.gameObject.GetComponent<ButtonScale>().enabled = true;
            }
        }
        else
        {
            m_VipDailyRewardBtn.interactable = false;
            m_VipDailyRewardBtnText.text = SystemTips.GetTipsContent("Vip_GetDailyRewardText");
            m_VipDailyRewardBtn.gameObject.GetComponent<ButtonScale>().enabled = false;
        }
    }

    private void HandleVipEveryDayRewardRsp()
    {
        // Ends the wait started in OnClickVipDailyRewardBtn.
        NetWaitControl.StopWaiting();
        RefreshGetRewardStatus();
    }

    private void HandleCheckGetRewardRsp(EVipRewardType vipRewardType)
    {
        // Check responses for other reward types leave this panel unchanged.
        if (vipRewardType == EVipRewardType.EveryDay)
        {
            RefreshGetRewardStatus();
        }
    }
}
