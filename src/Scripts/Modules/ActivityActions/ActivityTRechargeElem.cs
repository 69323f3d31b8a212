/*
 * Shows one tier row of the cumulative recharge activity. InitUI takes the tier's config and sets
 * the title. It then builds the reward list for the main player's sex, adds any resource rewards,
 * and lays out reward slots from a reusable set of instances cloned from a prefab. RefreshUI sets
 * the claim button and status texts from the tier's target status. The claim button sends a claim
 * request for this activity and tier, then waits on the network for either the total-recharge
 * state notification or the claim response. InitUI must run before the button is used, because the
 * request reads the stored config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;

/// <summary>
/// 累计充值活动 具体某档的UI
/// </summary>
public class ActivityTRechargeElem : MonoBehaviour 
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
    /// Set by InitUI; supplies the activity id and the tier id for the claim request.
    /// </summary>
    private TotalRechargeConf m_TotalRechargeConf;

    #region UI
    /// <summary>
    /// Slot instances are kept across InitUI calls; slots beyond the current reward count are
    /// deactivated rather than destroyed.
    /// </summary>
    private List<ActivityRewardItem> m_TemplateRewardItems = new List<ActivityRewardItem>();

    /// <summary>
    /// Indexed in parallel with m_TemplateRewardItems: active slot i shows reward i.
    /// </summary>
    private List<GameItemBase> m_UpgradeRewards;//升级奖励 
    #endregion

    #region UI event

    public void OnClickReceiveBtn()
    {
                //TO 服务器请求领奖
        PlayerActivityClaimRewardReq msg = new PlayerActivityClaimRewardReq();

        msg.activityId = m_TotalRechargeConf.ActivityId;

        msg.targetId = m_TotalRechargeConf.Id;

        ClientNet.SendMessage(msg);

        // Starts waiting on the network for either of these two message ids after the request is
        // sent.
        NetWaitControl.StartWaiting
            (
                new ProtoID[]
                {
                    ProtoID.CMD_PLAYER_ACTIVITY_TotalRecharge_STATE_NTF,
                    ProtoID.CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP
                },
                false
            );
    }
    #endregion

    public void RefreshUI(ACTIVITY_TARGET_STATUS_TYPE type)
    {
        // Only COMPLETED enables the button and uses the normal sprite. UNOPENED and NOTCOMPLETED
        // look the same, and any other value leaves the row unchanged.
        switch (type)
        {
            case ACTIVITY_TARGET_STATUS_TYPE.UNOPENED:
                {
                    m_ReceiveBtn.enabled = false;
                    m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                    m_TxtStatus.text = "Incomplete";
                    m_TxtStatus.color = Color.white;
                    m_TxtTitle.color = Color.white;
                    m_TxtBtnDesc.text = "Claim";
                }
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED:
                {
                    m_ReceiveBtn.enabled = false;
                    m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                    m_TxtStatus.text = "Incomplete";
                    m_TxtStatus.color = Color.white;
                    m_TxtTitle.color = Color.white;
                    m_TxtBtnDesc.text = "Claim";
                }
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.COMPLETED:
                {
                    m_ReceiveBtn.enabled = true;
                    m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnSpr;
                    m_TxtStatus.text = "Claim";
                    m_TxtStatus.color = Color.green;
                    m_TxtTitle.color = Color.green;
                    m_TxtBtnDesc.text = "Claim";
                }
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.CLAIMED:
                {
                    m_ReceiveBtn.enabled = false;
                    m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                    m_TxtStatus.text = "Claimed";
                    m_TxtStatus.color = Color.green;
                    m_TxtTitle.color = Color.green;
                    m_TxtBtnDesc.text = "Claimed";
                }
                break;
        }
    }

    public void InitUI(TotalRechargeConf data)
    {
        m_TotalRechargeConf = data;
        m_TxtTitle.text = "Cumulatively purchase " + data.TotalRecharge + " M Coin(s)";
        //设置Target item
        //MaleRewardItem;FemaleRewardItem;RewardResource

        m_UpgradeRewards = RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        if (data.RewardResource != null)
        {
            // The resource rewards are passed as both the male and the female list, so they are
            // the same for either sex.
            m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(data.RewardResource,data.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
        }

        CheckCreateUpgradeRewardItem();
    }

    private void CheckCreateUpgradeRewardItem()
    {
        // There are more slots than rewards, so slot i stays active only while i is below the
        // reward count; for example, 5 slots and 2 rewards leave slots 0 and 1 active.
        if (m_TemplateRewardItems.Count > m_UpgradeRewards.Count)//多余
        {
            for (int i = 0; i < m_TemplateRewardItems.Count; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(i < m_UpgradeRewards.Count);
            }
        }
        else //补足
        {
            // There are equal or fewer slots than rewards, so existing slots are reactivated and
            // the shortfall is instantiated; for example, 3 slots and 5 rewards reactivate slots 0
            // to 2 and add 2 new ones.
            int tmp = m_TemplateRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < tmp)
                {
                    m_TemplateRewardItems[i].gameObject.SetActive(true);
                }
                else //需要补足UI
                {
                    // New copies keep the prefab's own active state, and the loop below fills only
                    // active slots.
                    GameObject preRewardItem = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    m_TemplateRewardItems.Add(preRewardItem.GetComponent<ActivityRewardItem>());
                }
            }
        }
        //通用奖品格子
        for (int i = 0; i < m_TemplateRewardItems.Count; i++)
        {
            // Active slots always have an index below the reward count, which keeps
            // m_UpgradeRewards[i] in range.
            if (m_TemplateRewardItems[i].gameObject.activeSelf)
            {
                ActivityRewardItem boxitem = m_TemplateRewardItems[i];
                Transform trans = boxitem.gameObject.transform;
                // Reparenting runs on every call, so slots created earlier are moved back under
                // the reward parent and have their position and scale reset.
                trans.SetParent(m_RewardParent);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                // Only Normal and Resource rewards are filled; a slot for any other catalog stays
                // active with its previous content.
                if (m_UpgradeRewards[i].catalog == EItemCatalogues.Normal)
                {
                    var item = (GameNormalItem)m_UpgradeRewards[i];
                    boxitem.InitItem(new CommonItemInfo(){ItemId = item.ItemId, Count = item.ItemCount, LeftTime = item.ItemDuration},false);
                    boxitem.SetViewVisible(true);
                }
                else if (m_UpgradeRewards[i].catalog == EItemCatalogues.Resource)
                {
                    var item = (GameResourceItem)m_UpgradeRewards[i];
                    boxitem.InitItem(new CommonItemInfo() { ItemId = item.ItemId, Count = item.ItemCount, LeftTime = item.ItemDuration }, false);
                    boxitem.SetViewVisible(true);
                }
            }
        }
    }
}
