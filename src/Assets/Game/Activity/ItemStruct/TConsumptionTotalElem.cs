/*
 * Shows one cumulative-spend reward tier. InitUI stores the tier config, writes the title and
 * builds the reward icons. RefreshUI then restyles the row for the tier's claim status, and
 * OnClickReceiveBtn sends a claim request for this tier. InitUI must run before the other two,
 * because the claim request reads the stored config and the reward list drives the icon layout.
 * Reward icon views are pooled in m_TemplateRewardItems and reused across InitUI calls, so a later
 * tier with fewer rewards hides the surplus icons instead of destroying them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class TConsumptionElem :MonoBehaviour
{

    [SerializeField]
    private Text m_TxtTitle;

    [SerializeField]
    private Text m_TxtStatus;

    [SerializeField]
    private Text m_TxtBtnDesc;

    [SerializeField]
    private GameObject m_PreCommonRewardItem;

    [SerializeField]
    private RectTransform m_RewardParent;

    [SerializeField]
    private Button m_ReceiveBtn;

    [SerializeField]
    private Sprite m_BtnGraySpr;

    [SerializeField]
    private Sprite m_BtnSpr;

    /// <summary>
    /// Tier config stored by InitUI; its ActivityId and Id identify this tier in the claim request,
    /// so it is null until InitUI has run.
    /// </summary>
    private TotalConsumptionConf m_TotalConsumptionConf;
    /// <summary>
    /// Rewards for the main player's sex, rebuilt on each InitUI; entry i feeds the icon at index i
    /// of m_TemplateRewardItems.
    /// </summary>
    private List<GameItemBase> m_UpgradeRewards;
    /// <summary>
    /// Pool of instantiated reward icon views. It only grows; entries beyond the current reward
    /// count are deactivated rather than destroyed.
    /// </summary>
    private List<ActivityRewardItem> m_TemplateRewardItems = new List<ActivityRewardItem>();

    public void OnClickReceiveBtn()
    {
        PlayerActivityClaimRewardReq req = new PlayerActivityClaimRewardReq();
        req.activityId = m_TotalConsumptionConf.ActivityId;
        req.targetId = m_TotalConsumptionConf.Id;
        ClientNet.SendMessage(req);

        // Starts a network wait keyed on both the consumption state notification and the claim
        // response.
        NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_PLAYER_ACTIVITY_TotalConsumption_STATE_NTF, ProtoID.CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP }, false);
    }


    public void RefreshUI(ACTIVITY_TARGET_STATUS_TYPE type)
    {
        // UNOPENED and NOTCOMPLETED render identically. Only COMPLETED enables the button and uses
        // the normal sprite, and a status outside these four cases leaves the row as it was.
        switch (type)
        {
            case ACTIVITY_TARGET_STATUS_TYPE.UNOPENED:
                                m_ReceiveBtn.enabled = false ;
                                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                                 m_TxtStatus.text = "Incomplete";
                                    m_TxtStatus.color = Color.white;
                                    m_TxtTitle.color = Color.white;
                                    m_TxtBtnDesc.text = "Claim";
                break;

            case ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED:
                                   m_ReceiveBtn.enabled = false ;
                                   m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                                 m_TxtStatus.text = "Incomplete";
                                    m_TxtStatus.color = Color.white;
                                    m_TxtTitle.color = Color.white;
                                    m_TxtBtnDesc.text = "Claim";
                                    break;
                                case ACTIVITY_TARGET_STATUS_TYPE.COMPLETED:
                                    // Enabling the Button component is what lets a click reach
                                    // OnClickReceiveBtn; every other case disables it.
                                    m_ReceiveBtn.enabled = true;
                                    m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnSpr;
                                    m_TxtStatus.text = "Claim";
                                    m_TxtStatus.color = Color.green;
                                    m_TxtTitle.color = Color.green;
                                    m_TxtBtnDesc.text = "Claim";
                                    break;

                                case ACTIVITY_TARGET_STATUS_TYPE.CLAIMED:
                                    m_ReceiveBtn.enabled = false ;
                                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                                m_TxtStatus.text = "Claimed";
                                    m_TxtStatus.color = Color.green;
                                    m_TxtTitle.color = Color.green;
                                    m_TxtBtnDesc.text = "Claimed";
                break;
        }
    }


    public void InitUI(TotalConsumptionConf data)
    {
        m_TotalConsumptionConf = data;
        m_TxtTitle.text = "Cumulatively consume " + data.TotalConsumption + " M Coin(s)";

        // Picks the male or female reward list according to the main player's sex.
        m_UpgradeRewards = RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        if (data.RewardResource != null)
        {
            // RewardResource is passed as both the male and the female list, so the same resources
            // are appended whatever the player's sex.
            m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(data.RewardResource, data.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
        }

        CheckCreateUpgradeRewardItem();
    }

    /// <summary>
    /// Sizes the icon pool to m_UpgradeRewards, then fills each active icon. With 3 pooled icons
    /// and 2 rewards, icon 2 is hidden. With 2 pooled icons and 4 rewards, icons 0 and 1 are
    /// reactivated and two new ones are instantiated. Equal counts take the else branch and simply
    /// reactivate every icon.
    /// </summary>
    void CheckCreateUpgradeRewardItem()
    {
        if(m_TemplateRewardItems.Count > m_UpgradeRewards.Count)
        {
            for(int i = 0 ; i < m_TemplateRewardItems.Count ; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(i < m_UpgradeRewards.Count);
            }
        }
        else
        {
            int count = m_TemplateRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < count)
                {
                    m_TemplateRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject itemObj = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    m_TemplateRewardItems.Add(itemObj.GetComponent<ActivityRewardItem>());
                }
            }
        }

        // Each active icon at index i shows reward i, so every active icon must sit below
        // m_UpgradeRewards.Count, which the sizing above keeps. Newly instantiated icons are
        // parented only here, and only if they are active.
        for (int i = 0; i < m_TemplateRewardItems.Count; i++)
        {
            if (m_TemplateRewardItems[i].gameObject.activeSelf == false)
            {
                continue;
            }

            ActivityRewardItem item = m_TemplateRewardItems[i];
            Transform itemTfm = item.gameObject.transform;
            itemTfm.SetParent(m_RewardParent);
            // Reset after reparenting so that offset or scale left over from instantiation does
            // not carry over.
            itemTfm.localPosition = Vector3.zero;
            itemTfm.localScale = Vector3.one;

            // Rewards of any other catalog leave the icon active but not re-initialised, so it
            // keeps whatever it showed before.
            if (m_UpgradeRewards[i].catalog == EItemCatalogues.Normal)
            {
                GameNormalItem normalItem = (GameNormalItem)m_UpgradeRewards[i];
                item.InitItem(new CommonItemInfo { ItemId = normalItem.ItemId, Count = normalItem.ItemCount, LeftTime = normalItem.ItemDuration }, false);
                item.SetViewVisible(true);
            }

            else if (m_UpgradeRewards[i].catalog == EItemCatalogues.Resource)
            {
                GameResourceItem resourceItem = (GameResourceItem)m_UpgradeRewards[i];
                item.InitItem(new CommonItemInfo { ItemId = resourceItem.ItemId, Count = resourceItem.ItemCount, LeftTime = resourceItem.ItemDuration }, false);
                item.SetViewVisible(true);
            }
        }
    }


}
