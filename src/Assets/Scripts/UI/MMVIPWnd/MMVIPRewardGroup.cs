/*
 * Shows one membership tier's rewards and its claim button. InitUI builds the reward list for the
 * main player's sex and sizes a reusable set of MMVIPRewardItem copies to match.
 * RefreshRewardState then shows either the claim button or the received marker. It makes the
 * button clickable only for tiers the player's membership level covers. A click sends a reward
 * request through VipLogic for this group's memberType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// MMVIP奖励显示组件
/// </summary>
public class MMVIPRewardGroup : MonoBehaviour
{
	/// <summary>
	/// Matched against member types in VipLogic data and reward responses to route them to this
	/// group.
	/// </summary>
	public Protocols.EMomoMemberType memberType;

	[SerializeField]
	private GameObject m_PreCommonRewardItem; // 样本对象

	[SerializeField]
	private RectTransform m_RewardParent;

	[SerializeField]
	private GameObject m_ReceivedBtn; // 已领取提示

	[SerializeField]
	private GameObject m_GetRewardBtn;// 领取按钮

	/// <summary>
	/// Item i of m_TemplateRewardItems shows reward i of m_UpgradeRewards; items beyond the reward
	/// count stay inactive for reuse.
	/// </summary>
	private List<Protocols.GameItemBase> m_UpgradeRewards = null;
	private List<MMVIPRewardItem> m_TemplateRewardItems = new List<MMVIPRewardItem>();

	#region 响应按钮
	public void OnClickGetReward()
	{
		VipLogic.Instance.MomoMemberRewardReq(this.memberType);
	}
	#endregion

	#region 显示

	public void RefreshRewardState(bool hasReward)
	{
		// hasReward true means the reward is still claimable, so the claim button appears and the
		// received marker hides. False does the opposite.
		m_ReceivedBtn.SetActive(!hasReward);

		if (hasReward)
		{
			m_GetRewardBtn.SetActive(true);
			// When the level does not cover this tier, the button stays visible but cannot be
			// clicked, for example at level 2 with a Flagship group.
			if(LoginLogic.loginLogic.MMUseData.IsMMVIP)
			{
				if (LoginLogic.loginLogic.MMUseData.MMVIPLevel == 4)
				{// 所有奖励均可领取
					m_GetRewardBtn.GetComponent<Button>().interactable = true;
				}
				else if(LoginLogic.loginLogic.MMUseData.MMVIPLevel == 3)
				{// 仅旗舰礼包和基础礼包可领取
					if (memberType == Protocols.EMomoMemberType.Flagship || memberType == Protocols.EMomoMemberType.Normal)
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = true;
					}
					else
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = false;
					}
				}
				else if (LoginLogic.loginLogic.MMUseData.MMVIPLevel == 2)
				{// 年费vip，仅年费礼包和基础礼包可领取
					if (memberType == Protocols.EMomoMemberType.Annual || memberType == Protocols.EMomoMemberType.Normal)
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = true;
					}
					else
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = false;
					}
				}
				else if (LoginLogic.loginLogic.MMUseData.MMVIPLevel == 1)
				{// 普通vip，仅领取基础礼包
					if (memberType == Protocols.EMomoMemberType.Normal)
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = true;
					}
					else
					{
						m_GetRewardBtn.GetComponent<Button>().interactable = false;
					}
				}
				else
				{// 非会员，全部不能领取。
					m_GetRewardBtn.GetComponent<Button>().interactable = false;
				}
			}
			else
			{// 非会员，全部不能领取。
				m_GetRewardBtn.GetComponent<Button>().interactable = false;
			}
		}
		else
		{
			m_GetRewardBtn.SetActive(false);
		}

		// 刷新所有项的领取状态
		for(int i=0; i < m_TemplateRewardItems.Count; i++)
		{
			if(m_TemplateRewardItems[i].gameObject.activeSelf)
			{
				m_TemplateRewardItems[i].IsDrawn = !hasReward;
			}
		}
	}

	public void InitUI(StaticData.MomoMemberStaticData data)
	{
		// Rewards are chosen by the main player's sex. RewardResource is passed as both lists, so
		// it yields the same items for either sex.
		m_UpgradeRewards = Protocols.RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
		if (data.RewardResource != null)
		{
			m_UpgradeRewards.AddRange(Protocols.RewardItem.CreateAndFill(data.RewardResource, data.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
		}
		CheckCreateUpgradeRewardItem();
	}

	private void CheckCreateUpgradeRewardItem()
	{
		// Example: 5 items and 3 rewards shows items 0 to 2 and hides 3 and 4. 2 items and 4
		// rewards shows both and adds 2 copies of m_PreCommonRewardItem.
		if (m_TemplateRewardItems.Count > m_UpgradeRewards.Count)
		{
			for (int i = 0; i < m_TemplateRewardItems.Count; i++)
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
					GameObject go = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
					m_TemplateRewardItems.Add(go.GetComponent<MMVIPRewardItem>());
				}
			}
		}


		// Only items whose activeSelf is true are set up, so a new copy is configured only if the
		// prefab is active. A catalog other than Normal or Resource leaves the item as it was.
		for (int i = 0; i < m_TemplateRewardItems.Count; i++)
		{
			if (m_TemplateRewardItems[i].gameObject.activeSelf)
			{
				MMVIPRewardItem item = m_TemplateRewardItems[i];
				Transform item_transform = item.gameObject.transform;
				item_transform.SetParent(m_RewardParent);
				item_transform.localPosition = Vector3.zero;
				item_transform.localScale = Vector3.one;

				if (m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Normal)
				{
					Protocols.GameNormalItem normalItem = (Protocols.GameNormalItem)m_UpgradeRewards[i];
					// Passes isDrawn false; the real claimed state comes from the next
					// RefreshRewardState.
					item.InitItem(new CommonItemInfo() { ItemId = normalItem.ItemId, Count = normalItem.ItemCount, LeftTime = normalItem.ItemDuration }, false);
					item.SetViewVisible(true);
				}
				else if (m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Resource)
				{
					Protocols.GameResourceItem resourceItem = (Protocols.GameResourceItem)m_UpgradeRewards[i];
					item.InitItem(new CommonItemInfo() { ItemId = resourceItem.ItemId, Count = resourceItem.ItemCount, LeftTime = resourceItem.ItemDuration }, false);
					item.SetViewVisible(true);
				}
			}
		}
	}
	#endregion
}
