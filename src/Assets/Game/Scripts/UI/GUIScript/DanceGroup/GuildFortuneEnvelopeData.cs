/*
 * Client-side store for the guild's red envelopes, kept newest first, along with the configured Mb
 * and count for each envelope size. Init replaces the list from a full server list. SetEnvelope
 * merges incremental updates and raises notifications for new envelopes, DeleteEnvelope drops
 * entries by id, and GetEnvelopeState classifies an envelope for the local player. Lookups go
 * through FindEnvelopeIndex, a linear scan by redEnvelopeId, and every received check compares
 * against the local player's role id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine.UI;

public class GuildFortuneEnvelopeData {

	private bool m_IsInitMbAndCount = false;

	private List<RedEnvelopeInfo> m_EnvelopeList = new List<RedEnvelopeInfo>();

	public bool IsInitMbAndCount
	{
		get{return m_IsInitMbAndCount;}
		set{m_IsInitMbAndCount = value;}
	}
	public int AdvancedMb
	{
		get;
		set;
	}
	public int AdvancedCount
	{
		get;
		set;
	}
	public int NormalMb
	{
		get;
		set;
	}

	public int NormalCount
	{
		get;
		set;
	}
	public int SmallMb
	{
		get;
		set;
	}
	public int SmallCount
	{
		get;
		set;
	}
	public List<RedEnvelopeInfo> EnvelopeList
	{
		get{return m_EnvelopeList;}
	}

	//初始化环境红包列表
	public void Init(List<RedEnvelopeInfo> list)
	{
		if(list == null)
		{
			return;
		}
		// A null list leaves the current contents untouched. Otherwise the list is replaced
		// wholesale and then re-sorted.
		m_EnvelopeList.Clear();
		m_EnvelopeList.AddRange(list);
		m_EnvelopeList.Sort(Compare);
	}

	public void Clear()
	{
				
	}

	//初始化环境红包数据
	public void InitAdvanced(List<int> list)
	{
		if(list == null || list.Count < 2)
		{
			Debug.LogError("advanced envelope is null or miss data");
			return;
		}
		// Element 0 goes to AdvancedMb and element 1 to AdvancedCount. Shorter lists are logged
		// and ignored, so the previous values are kept.
		AdvancedMb = list[0];
		AdvancedCount = list[1];
	}

	//初始化普通红包数据
	public void InitNormal(List<int> list)
	{
		if(list == null || list.Count < 2)
		{
			Debug.LogError("advanced envelope is null or miss data");
			return;
		}
		NormalMb = list[0];
		NormalCount = list[1];
	}
	//初始化小红包数据
	public void InitSmall(List<int> list)
	{
		if(list == null || list.Count < 2)
		{
			Debug.LogError("advanced envelope is null or miss data");
			return;
		}
		SmallMb = list[0];
		SmallCount = list[1];
	}

	public void SetEnvelope(List<RedEnvelopeInfo> list)
	{
		if(list == null)
		{
			return;
		}	
		for(int i = 0; i < list.Count; i ++)
		{
			int index = FindEnvelopeIndex(list[i].redEnvelopeId);
			if(index >= 0)
			{
				List<RedEnvelopeState> oStateList = m_EnvelopeList[index].redEnvelopes;
				List<RedEnvelopeState> nStateList = list[i].redEnvelopes;

				// The reward tip appears only for envelopes the local player sent, and only on the
				// update in which the last unopened slot becomes opened.
				if(!HasReceivedAll(oStateList) && HasReceivedAll(nStateList) 
				   && list[i].senderId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
				{

					CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Activity_RedEnvelopeGetReward"),string.Empty,null),null,false);
				}
				// The incoming entry replaces the stored one in place, so its sort position is
				// kept.
				m_EnvelopeList[index] = list[i];
			}
			else
			{
				
				// Unknown ids are treated as newly sent envelopes. Each one is put at the front to
				// keep newest-first order, announced in the message box with a check action that
				// opens it, and passed on to chat.
				m_EnvelopeList.Insert(0,list[i]);
				string tempStr = string.Empty;
				tempStr = SystemTips.GetTipsContent("Guild_" + list[i].envelopeType.ToString());
				int envelopeId = list[i].redEnvelopeId;
				MsgBoxItemModel msgBoxItemModel = new MsgBoxItemModel();
				msgBoxItemModel.IconType = EMsgBoxItemIconType.RedEvlelope;
				msgBoxItemModel.MsgType = EMsgBoxItemMsgType.Record;
				msgBoxItemModel.MsgText = SystemTips.GetTipsContent("Guild_ReceiveGuildEnvelopeTip","<color=#FFFF00>"+list[i].senderName+"</color>",tempStr);
				msgBoxItemModel.ReceivedTime = ServerTime.Instance.CurServerTime;
				// Uses the per-iteration envelopeId rather than i, because the for-loop variable
				// is shared by every closure created in the loop.
				msgBoxItemModel.OnCheckAction = () =>
				{
					LoadEnvelope(envelopeId);
				};
				CommonUI.Instance.TieshiTips.Push(SystemTips.GetTipsContent("Guild_RedEnvelope"),msgBoxItemModel);
				ChatLogic.Instance.ProcessRedEnvelope(list[i]);
				EventManager.BroadcastU2UEvent("U2U_Chat_HandleRedEnvelope",list[i],MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}

	void LoadEnvelope(int id)
	{
		GameMain.maingame.StartCoroutine(OnLoadEnvelope(id));
	}
	
	IEnumerator OnLoadEnvelope(int id)
	{
		// Players without a dance group get nothing. If the player is not yet in the group, an
		// enter request is sent and the coroutine waits one frame at a time until m_IsInDanceGroup
		// turns true. Only then does it ask for the envelope view.
		if(GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
		{
			if(!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
			{
				
				EnterRoleDanceGroupReq msg = new EnterRoleDanceGroupReq();
				msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
				ClientNet.SendMessage(msg);
				while(!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
				{
					yield return null;
				}
			}
			EventManager.BroadcastU2UEvent("U2U_Guild_OnShowEnveopeView",true,id,MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	public void DeleteEnvelope(List<RedEnvelopeInfo> list)
	{
		if(list == null)
		{
			return;
		}	
		for(int i = 0; i < list.Count; i ++)
		{
			// Ids that are not present are skipped.
			int index = FindEnvelopeIndex(list[i].redEnvelopeId);
			if(index >= 0)
			{
				m_EnvelopeList.RemoveAt(index);
			}
		}
	}

	public RedEnvelopeInfo GetRedEnvelopeInfoById(int id)
	{
		if(FindEnvelopeIndex(id) >= 0 )
		{
			return m_EnvelopeList[FindEnvelopeIndex(id)];
		}
		return null;
	}

	public EnvelopeState GetEnvelopeState(RedEnvelopeInfo info)
	{
		List<RedEnvelopeState> stateList = info.redEnvelopes;
		// HasReceived gives the local player's amount or -1. Not received with some slot unopened
		// is NotFinish, received with slots left is Received, and received with all slots opened
		// is Complete. Everything else, such as all opened without the player or a received amount
		// of 0, is Finished.
		if( HasReceived(stateList) < 0
		   && !	HasReceivedAll(stateList))
		{
			return EnvelopeState.NotFinish;
		}
		if(HasReceived(stateList) > 0
		   && !HasReceivedAll(stateList))
		{
			return EnvelopeState.Received;
		}
		if(HasReceived(stateList) > 0
		   && HasReceivedAll(stateList))
		{
			return EnvelopeState.Complete;
		}
		return EnvelopeState.Finished;
	}

	private int FindEnvelopeIndex(int EnvelopeId)
	{
		for(int i = 0; i < m_EnvelopeList.Count; i ++)
		{
			if(m_EnvelopeList[i].redEnvelopeId == EnvelopeId)
			{
				return i;
			}
		}
		return -1;
	}

	/**
		判断是否领取过环境红包
	*/
	private int HasReceived(List<RedEnvelopeState>  stateList)
	{
		// Returns the amount of the slot opened by the local player, or -1 when there is none or
		// the list is null.
		if(stateList == null)
		{
			return -1;
		}
		for(int i = 0; i < stateList.Count; i ++)
		{
			if(stateList[i].openerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
			{
				return stateList[i].amount;
			}
		}

		return -1;
	}

	private bool HasReceivedAll(List<RedEnvelopeState>  stateList)
	{
		if(stateList == null)
		{
			Debug.LogError("redEnvelopeStateList is null");
			// A missing list counts as fully opened.
			return true;
		}
		for(int i = 0; i < stateList.Count; i ++)
		{
			if(stateList[i].openerId <= 0)
			{
				return false;
			}
		}
		return true;
	}
	/**
	按服务器返回时间降序
	*/
	private int Compare(RedEnvelopeInfo left,RedEnvelopeInfo right)
	{
		// Returns 1 when left is not later than right, so later send times sort first; for
		// example, 12:00 goes before 10:00.
		if(left.sendTime.CompareTo(right.sendTime) <= 0)
		{
			return 1;
		}
		return -1;
	}
}
