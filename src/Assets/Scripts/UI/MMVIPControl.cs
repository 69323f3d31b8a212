/*
 * Runs the membership reward window, with one MMVIPRewardGroup per member type filled from
 * VipLogic data. The groups are built once reward data is ready, either in PrepareToShow or when
 * the member-state response arrives. Their claim states are then refreshed from
 * VipLogic.Instance.MMVIPRewardStateMap. A claim response refreshes only the group for the
 * requested type, while new player info refreshes all groups. Handlers are registered in
 * ReadyToShow and removed in AlreadyHide.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// MomoVIP主菜单
/// </summary>
public class MMVIPControl : UIWindow
{
	[SerializeField]
	private MMVIPRewardGroup[] m_MMVIPRewardGroups;

	/// <summary>
	/// Limits InitVipRewards to one run per instance, so later member-state responses only refresh
	/// states.
	/// </summary>
	private bool m_InitedReward = false;

	protected override void PrepareToShow(object uiData)
	{
		// Without reward data nothing is drawn here; HandleGetRewards builds the groups when the
		// state response comes in.
		if (VipLogic.Instance.IsInitedMMVIPReward)
		{
			InitVipRewards();
			RefreshRewardState();
		}
	}

	protected override void ReadyToShow(object uiData)
	{
		EventManager.AddU2UEventListener<Protocols.MomoMemberRewardRsp>("L2U_MomoMemberRewardRsp", HandleMOMOReward);
		EventManager.AddU2UEventListener("L2U_GetMomoMemberStateRsp", HandleGetRewards);
		EventManager.AddP2UEventListener<bool>("P2U_GameResume", HandleGameResume);
        EventManager.AddP2UEventListener<MMInfo>("L2U_OnGetMMPlayerInfo", OnHandleGetMMPlayerInfo);
	}

	protected override void AlreadyHide()
	{
		EventManager.RemoveL2UEventListener<Protocols.MomoMemberRewardRsp>("L2U_MomoMemberRewardRsp", HandleMOMOReward);
		EventManager.RemoveL2UEventListener("L2U_GetMomoMemberStateRsp", HandleGetRewards);
		EventManager.RemoveP2UEventListener<bool>("P2U_GameResume", HandleGameResume);
		EventManager.RemoveP2UEventListener<MMInfo>("L2U_OnGetMMPlayerInfo", OnHandleGetMMPlayerInfo);
	}

	#region 事件处理
	private void HandleMOMOReward(Protocols.MomoMemberRewardRsp rsp)
	{
		if (rsp.errorCode != Protocols.Error.ErrorID.Success)
		{
			string tips = SystemTips.GetTipsContent(rsp.errorCode.ToString());
			CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tips));
		}
		// Runs even on error, using the member type from the echoed request and rsp.isReward.
		RefreshRewardState(rsp.req.memberType, rsp.isReward);
	}

	private void HandleGetRewards()
	{
		InitVipRewards();
		RefreshRewardState();
	}
	private void OnHandleGetMMPlayerInfo(MMInfo info)
    {
        RefreshRewardState();
    }

	#region 界面表现相关
	/// <summary>
	/// 刷新状态
	/// </summary>
	private void RefreshRewardState()
	{
		if (VipLogic.Instance.IsInitedMMVIPReward)
		{
			foreach (var kv in VipLogic.Instance.MMVIPRewardStateMap)
			{
				RefreshRewardState(kv.Key, kv.Value);
			}
		}
	}

	/// <summary>
	/// 初始化奖励
	/// </summary>
	private void InitVipRewards()
	{
		if (!m_InitedReward)
		{
			if (m_MMVIPRewardGroups != null && m_MMVIPRewardGroups.Length > 0)
			{
				for (int i = 0; i < m_MMVIPRewardGroups.Length; i++)
				{
					var data = VipLogic.Instance.GetMMVIPRewardData(m_MMVIPRewardGroups[i].memberType);
					if(data != null)
						m_MMVIPRewardGroups[i].InitUI(data);
				}
			}
			// Set even when the array is empty or a type has no data, so groups skipped here stay
			// empty.
			m_InitedReward = true;
		}
	}

	/// <summary>
	/// 刷新一个会员奖励的状态
	/// </summary>
	private void RefreshRewardState(Protocols.EMomoMemberType type, bool hasReward)
	{
		// Takes the first group whose memberType matches; a type with no group is logged and
		// otherwise ignored.
		MMVIPRewardGroup comp = null;
		if (m_MMVIPRewardGroups != null && m_MMVIPRewardGroups.Length > 0)
		{
			for (int i = 0; i < m_MMVIPRewardGroups.Length; i++)
			{
				if (m_MMVIPRewardGroups[i].memberType == type)
				{
					comp = m_MMVIPRewardGroups[i];
					break;
				}
			}
		}

		if (comp != null)
		{
			comp.RefreshRewardState(hasReward);
		}
		else
		{
			Debug.LogError("have not get the MMVIPRewardGroup:"+type);
		}
	}
	#endregion
	#endregion

	#region UIButton事件响应
	/// <summary>
	///  关闭按钮
	/// </summary>
	public void OnClickClose()
	{
		UIManager.HideUI(WndID);
	}

	/// <summary>
	/// 打开APP的MOMO的会员购买界面
	/// </summary>
	public void OnShowMMVIP()
	{
		PCommonLogic.CallPlatformMethod("showMMVIPPage");
	}

	private void HandleGameResume(bool arg1)
	{
		// Only the MOMO platform re-requests the player's own info when the game resumes.
		if (PCommonLogic.PlatformID == Protocols.EPID.MOMO)
		{
			PCommonLogic.GetSelfMMInfo();
		}
	}
	#endregion
}
