/*
 * One row of the seven-day-target list. RefreshUI(config) must be called first: it stores the
 * target config, sets title and description, and builds the reward icons for the main player's sex
 * from a reusable pool. RefreshUI(status) later switches the status text and claim button state.
 * The claim button sends a claim request using the stored config's activity and target ids, then
 * waits on the state notification protocol ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ActivityElem7DaysTarget : MonoBehaviour
{
    [SerializeField]
    private Text m_Title;

    [SerializeField]
    private Text m_Description;

    [SerializeField]
    private Text m_Status;

    [SerializeField]
    private GameObject m_RewardItemPrefab;

    [SerializeField]
    private RectTransform m_ItemContainer;

    [SerializeField]
    private Button m_ReceiveBtn;
    [SerializeField]
    private Text m_ReceiveBtnTxt;

    #region Method

    /// <summary>
    /// Set by RefreshUI(config); OnClickReceiveBtn reads it, so clicking before that call has no
    /// config to read.
    /// </summary>
    public StaticData.SevenDayTargetConf SevenDayTargetConf { get; private set; }

    public Button GetReceiveBtn()
    {
        return m_ReceiveBtn;
    }

    public RectTransform GetDesc()
    {
        return m_Description.gameObject.GetComponent<RectTransform>();
    }

    public void OnClickReceiveBtn()
    {
        PlayerActivityClaimRewardReq req = new PlayerActivityClaimRewardReq();
        req.activityId = SevenDayTargetConf.ActivityId;
        req.targetId = SevenDayTargetConf.Id;

        ClientNet.SendMessage(req);
        // Starts a network wait keyed on the seven-day-target state notification protocol ID after
        // the claim is sent.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SevenDayTarget_STATE_NTF);
    }

    /// <summary>
    /// Only COMPLETED makes the button clickable. CLAIMED also relabels it. A value not matched
    /// here leaves the row as it was.
    /// </summary>
    public void RefreshUI(ACTIVITY_TARGET_STATUS_TYPE type)
    {
        switch (type)
        {
            case ACTIVITY_TARGET_STATUS_TYPE.UNOPENED:
                m_ReceiveBtn.interactable = false;
                m_Status.text = ("Not activated");
                m_ReceiveBtnTxt.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED:
                m_ReceiveBtn.interactable = false;
                m_Status.text = ("Incomplete");
                m_ReceiveBtnTxt.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.COMPLETED:
                m_ReceiveBtn.interactable = true;
                m_Status.text = ("Completed");
                m_ReceiveBtnTxt.text = "Claim";
                break;
            case ACTIVITY_TARGET_STATUS_TYPE.CLAIMED:
                m_ReceiveBtn.interactable = false;
                m_Status.text = ("Claimed");
                m_ReceiveBtnTxt.text = "Claimed";
                break;
        }
    }



    public void RefreshUI(StaticData.SevenDayTargetConf data)
    {
        SevenDayTargetConf = data;
        m_Title.text = data.TargetTitle;
        m_Description.text = data.TargetDescription;
        // Rewards are resolved for the main player's sex from the male/female item lists. Resource
        // rewards, when present, are appended using the same list for both sexes.
        m_UpgradeRewards = RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        if (data.RewardResource != null)
        {
            m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(data.RewardResource, data.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
        }
        CheckCreateUpgradeRewardItem();
    }
    #endregion

    #region Information

    private List<Protocols.GameItemBase> m_UpgradeRewards;

    /// <summary>
    /// Pool of reward icon views kept across refreshes. It grows when a target has more rewards,
    /// and surplus entries are hidden rather than destroyed.
    /// </summary>
    private List<ActivityRewardItem> m_VipRewardItems = new List<ActivityRewardItem>();

    #endregion

    #region Private Method

    /// <summary>
    /// 创建或者显示VIP奖励
    /// </summary>
    private void CheckCreateUpgradeRewardItem()
    {
        if (m_VipRewardItems.Count > m_UpgradeRewards.Count)
        {
            for (int i = 0; i < m_VipRewardItems.Count; i++)
            {
                m_VipRewardItems[i].gameObject.SetActive(i < m_UpgradeRewards.Count);
            }
        }
        else
        {
            var count = m_VipRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < count)
                {
                    m_VipRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    // New icons keep the prefab's active state; the fill loop below only handles
                    // icons whose activeSelf is true.
                    var go = Instantiate(m_RewardItemPrefab.gameObject) as GameObject;
                    m_VipRewardItems.Add(go.GetComponent<ActivityRewardItem>());
                }
            }
        }

        for (int i = 0; i < m_VipRewardItems.Count; i++)
        {
            // Pool index i is assumed to line up with reward index i, so visible icons are always
            // the first m_UpgradeRewards.Count entries.
            if (m_VipRewardItems[i].gameObject.activeSelf)
            {
                var item = m_VipRewardItems[i];
                var trans = item.gameObject.transform;
                // Re-parenting and resetting position and scale on every pass also places freshly
                // instantiated icons under the container.
                trans.SetParent(m_ItemContainer);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                #region 奖励显示
                CommonItemInfo temMyRewards;
                temMyRewards = new CommonItemInfo();
                if (this.m_UpgradeRewards[i].GetType() == typeof(Protocols.GameNormalItem))
                {
                    temMyRewards.ItemId = ((Protocols.GameNormalItem)this.m_UpgradeRewards[i]).itemId;
                    temMyRewards.Count = ((Protocols.GameNormalItem)this.m_UpgradeRewards[i]).quantity;
                    temMyRewards.LeftTime = ((Protocols.GameNormalItem)this.m_UpgradeRewards[i]).duration;
                }
                else if (this.m_UpgradeRewards[i].GetType() == typeof(Protocols.GameResourceItem))
                {
                    temMyRewards.ItemId = ((Protocols.GameResourceItem)this.m_UpgradeRewards[i]).ItemId;
                    temMyRewards.Count = ((Protocols.GameResourceItem)this.m_UpgradeRewards[i]).amount;
                }

                // The icon is filled by catalog: Normal items are cast to GameNormalItem and
                // Resource items to GameResourceItem. A reward in any other catalog is not filled
                // and keeps its previous contents.
                if (this.m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Normal)
                {
                    //装备类
                    Protocols.GameNormalItem ObjShowNomalEquip = ((Protocols.GameNormalItem)this.m_UpgradeRewards[i]);
                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = ObjShowNomalEquip.ItemId,
                        Count = (int)ObjShowNomalEquip.ItemCount,
                        LeftTime = ObjShowNomalEquip.ItemDuration
                    }, false);
                    item.SetViewVisible(true);
                }
                else if (this.m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Resource)
                {
                    Protocols.GameResourceItem ObjShowResourceItem = ((Protocols.GameResourceItem)this.m_UpgradeRewards[i]);
                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = ObjShowResourceItem.ItemId,
                        Count = ObjShowResourceItem.ItemCount,
                        LeftTime = ObjShowResourceItem.ItemDuration
                    }, false);
                    item.SetViewVisible(true);

                }
                #endregion
            }
        }
    }

    #endregion
}
