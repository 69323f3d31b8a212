/*
 * Shows one row of the daily-recharge list: a title with the target total, reward icons, a status
 * text and a claim button whose look follows the target's status. The owning list calls InitUI
 * with a DayRechargeConf and a status; it builds the sex-specific rewards, appends resources,
 * sizes and fills the pooled icons, then styles the button and texts for that status. Clicking
 * claim sends a request with the config's activity and target ids and blocks further sends until
 * Update reopens them about one second later.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class DayRechargeElem : MonoBehaviour
{
    [SerializeField] private Text m_TxtTitle;
    [SerializeField] private Text m_TxtStatus;
    [SerializeField] private Text m_TxtBtnDesc;
    [SerializeField] private GameObject m_PreCommonRewardItem;
    [SerializeField] private RectTransform m_RewardParent;
    [SerializeField] private Button m_ReceiveBtn;
    [SerializeField] private Sprite m_BtnGraySpr;
    [SerializeField] private Sprite m_BtnSpr;
    
    /// <summary>
    /// Set by InitUI and read by the claim click for the activity and target ids, so InitUI must
    /// run before the button is used.
    /// </summary>
    private DayRechargeConf m_DayRechargeConf;
    private List<ActivityRewardItem> m_TemplateRewardItems = new List<ActivityRewardItem>();
    private List<GameItemBase> m_UpgradeRewards;
    /// <summary>
    /// Throttle flag: cleared after a send and set again by Update.
    /// </summary>
    private bool m_CanSendMessage = true;
    /// <summary>
    /// Seconds since the last send while the throttle is closed.
    /// </summary>
    private float m_Time;

    public void OnClickReceiveBtn()
    {
        // Repeat clicks within the throttle window are ignored; e.g. two clicks 0.3 s apart send
        // only one request.
        if (m_CanSendMessage)
        {
            PlayerActivityClaimRewardReq req = new PlayerActivityClaimRewardReq();
            req.activityId = m_DayRechargeConf.ActivityId;
            req.targetId = m_DayRechargeConf.Id;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_PLAYER_ACTIVITY_TotalRecharge_STATE_NTF, ProtoID.CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP }, false); //加网络等待

            m_CanSendMessage = false;
        }
    }

    public void InitUI(DayRechargeConf data,ACTIVITY_TARGET_STATUS_TYPE type)
    {
        m_DayRechargeConf = data;
        // The title joins the localized tip text, the target total and a fixed currency suffix.
        m_TxtTitle.text = SystemTips.GetTipsContent("Activity_AccumulationRecharge") + " " + data.TotalRecharge + " M Coin(s)";
        m_UpgradeRewards = RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        if (data.RewardResource != null)
            m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(data.RewardResource, data.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
        CheckCreateUpgradeRewardItem();
        // UNOPENED and NOTCOMPLETED look the same, and COMPLETED is the only case that enables the
        // button; a status outside these four cases leaves the row as it was.
        switch (type)
        {
            case ACTIVITY_TARGET_STATUS_TYPE.UNOPENED:
                // Disabling the Button component stops it from taking clicks, and the gray sprite
                // is swapped in by hand to show this.
                m_ReceiveBtn.enabled = false;
                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                m_TxtStatus.text = "Incomplete";
                m_TxtStatus.color = Color.white;
                m_TxtTitle.color = Color.white;
                m_TxtBtnDesc.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED:
                m_ReceiveBtn.enabled = false;
                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                m_TxtStatus.text = "Incomplete";
                m_TxtStatus.color = Color.white;
                m_TxtTitle.color = Color.white;
                m_TxtBtnDesc.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.COMPLETED:
                m_ReceiveBtn.enabled = true;
                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnSpr;
                m_TxtStatus.text = "Claim";
                m_TxtStatus.color = Color.green;
                m_TxtTitle.color = Color.green;
                m_TxtBtnDesc.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.CLAIMED:
                m_ReceiveBtn.enabled = false;
                m_ReceiveBtn.GetComponent<Image>().sprite = m_BtnGraySpr;
                m_TxtStatus.text = "Claimed";
                m_TxtStatus.color = Color.green;
                m_TxtTitle.color = Color.green;
                m_TxtBtnDesc.text = "Claimed";
                break;
        }
    }
    private void Update()
    {
        // Time adds up over frames and resets to zero, not to the overflow; e.g. frames of 0.4 s
        // reach 1.2 s on the third frame, reopen sending and restart the count at 0.
        if (!m_CanSendMessage)
        {
            m_Time += Time.deltaTime;
            if (m_Time >= 1)
            {
                m_Time = 0;
                m_CanSendMessage = true;
            }
        }
    }


    /// <summary>
    /// Sizes the icon pool to the reward count, hiding surplus icons and instantiating missing
    /// ones, then fills each active icon from the reward at the same index. New instances are not
    /// activated here, so they are filled only if the instance is already active.
    /// </summary>
    private void CheckCreateUpgradeRewardItem()
    {
        //创建预设物体
        if (m_TemplateRewardItems.Count > m_UpgradeRewards.Count)
        {
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(true);
            }
            for (int i = m_UpgradeRewards.Count; i < m_TemplateRewardItems.Count; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // The count is taken before the loop so that only icons that already existed are
            // activated; e.g. 2 pooled and 4 rewards activate icons 0–1 and create 2–3.
            int itemCount = m_TemplateRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < itemCount)
                {
                    m_TemplateRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject itemGo = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    m_TemplateRewardItems.Add(itemGo.GetComponent<ActivityRewardItem>());
                }
            }

        }

        //预设物体填值
        for (int j = 0; j < m_TemplateRewardItems.Count; j++)
        {
            // Only the first reward-count icons can be active, so j always indexes a valid reward.
            if (m_TemplateRewardItems[j].gameObject.activeSelf)
            {
                ActivityRewardItem item = m_TemplateRewardItems[j];
                Transform trans = item.gameObject.transform;
                //重置格式
                trans.SetParent(m_RewardParent);
                // SetParent keeps the world position by default, so the local position and scale
                // are reset to fit the layout.
                trans.localPosition = Vector3.zero;
               trans.localScale = Vector3.one;

                //道具
                if (m_UpgradeRewards[j].catalog == EItemCatalogues.Normal)
                {
                    // The cast relies on the catalog value matching the concrete type; rewards of
                    // any other catalog leave the icon unchanged.
                    GameNormalItem gameItemInCatalog = (GameNormalItem)m_UpgradeRewards[j];

                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = gameItemInCatalog.ItemId,
                        Count = gameItemInCatalog.ItemCount,
                        LeftTime = gameItemInCatalog.ItemDuration
                    }, false);
                    item.SetViewVisible(true);
                }
                //资源
                else if (m_UpgradeRewards[j].catalog == EItemCatalogues.Resource)
                {
                    GameResourceItem gameItemInCatalog = (GameResourceItem)m_UpgradeRewards[j];

                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = gameItemInCatalog.ItemId,
                        Count = gameItemInCatalog.ItemCount,
                        LeftTime = gameItemInCatalog.ItemDuration
                    }, false);
                    item.SetViewVisible(true);
                }
            }
        }
    }
}
