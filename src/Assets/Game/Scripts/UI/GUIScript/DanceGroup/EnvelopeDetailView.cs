/*
 * Shows the detail panel for one guild red envelope: which slots have been opened and by whom,
 * what the local player got, and the opened count and total amount. ShowView does all the work. It
 * reuses a growing pool of reward rows built from m_ItemPre, calls GetBestIndex to find the
 * largest share and calls GetReceivedCount for the summary line. The panel becomes active only
 * when a non-null envelope is passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

public class EnvelopeDetailView : MonoBehaviour {

	/// <summary>
	/// Row pool that only grows. Rows beyond the current opened count are hidden rather than
	/// destroyed, so reopening the panel reuses them.
	/// </summary>
	private List<EnvelopeRewardElem> m_ItemList = new List<EnvelopeRewardElem>();
	[SerializeField]
	private Text m_GetQuantity;
	[SerializeField]
	private Text m_ReceiveInfo;
	[SerializeField]
	private GameObject m_ItemPre;
	[SerializeField]
	private Transform m_Parent;
	[SerializeField]
	private GameObject m_MbGroup;
	[SerializeField]
	private Text m_NoReceiveTip;
	[SerializeField]
	private GameObject m_ExpiredObj;
	[SerializeField]
	private CommonItemBase m_MbIcon;

	public int EnvelopeId
	{
		get;
		set;
	}

	public void ShowView( bool isExpired,RedEnvelopeInfo info)
	{
        this.m_NoReceiveTip.gameObject.SetActive(false);
		if(info == null)
		{
			// With no envelope the id is reset to -1, and the panel is otherwise left as it is.
			EnvelopeId = -1;
		}	
		else
		{
			EnvelopeId = info.redEnvelopeId;
			m_ExpiredObj.SetActive(isExpired);
			// Stays true only if every slot has an opener; a single unopened slot flips it to
			// false.
			bool isHaveEnvelope = true;
			bool hasReceived = false;
			RedEnvelopeState myState = null;
			List<RedEnvelopeState> redEnvelopeStateList = info.redEnvelopes;
			if(redEnvelopeStateList != null && redEnvelopeStateList.Count > 0)
			{
				// When every slot is opened, each state gets a row at the same position (k equals
				// i), so this state index also addresses the matching row in m_ItemList.
				int index = GetBestIndex(redEnvelopeStateList);
				int k = 0 ;
				for(int i = 0; i < redEnvelopeStateList.Count; ++i)
				{
					if(redEnvelopeStateList[i].openerId > 0)
					{
						if(redEnvelopeStateList[i].openerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
						{
							hasReceived = true;
							myState = redEnvelopeStateList[i];
						}

						if(k < m_ItemList.Count)
						{
							m_ItemList[k].Refresh(redEnvelopeStateList[i]);
							m_ItemList[k].SetVisible(true);
						}
						else
						{
							// There is no pooled row for this position yet, so one is created
							// under m_Parent and added to the pool.
							GameObject obj = GameObject.Instantiate(m_ItemPre) as GameObject;
							Transform trans = obj.transform;
							trans.SetParent(m_Parent);
							GlobalFunc.InitialTransform(trans);
							EnvelopeRewardElem itemElem = obj.GetComponent<EnvelopeRewardElem>();
							m_ItemList.Add(itemElem);
							itemElem.Refresh(redEnvelopeStateList[i]);
						}
						++k;
					}
					else
					{
						if(isHaveEnvelope)
						{
							isHaveEnvelope = false;
						}
					}
				}

				if(k < m_ItemList.Count)
				{
					for(int j = k; j < m_ItemList.Count; j ++)
					{
						m_ItemList[j].SetVisible(false);
					}
				}

					if(hasReceived)
					{
						m_MbGroup.SetActive(true);
						m_GetQuantity.text = "X"+myState.amount.ToString();
						// The largest share is highlighted only once the envelope is fully opened.
						if(isHaveEnvelope)
						{
							m_ItemList[index].ShowBesg();
						}
					}
					else
					{
						m_MbGroup.SetActive(false);
						if(isHaveEnvelope)
						{
							m_NoReceiveTip.gameObject.SetActive(true);
							m_NoReceiveTip.text = SystemTips.GetTipsContent("Activity_RedEnvelopeAlreadyCompleted");
							m_ItemList[index].ShowBesg();
						}
					}
				int alMb = 0;
				// Shows the count of opened slots over all slots, for example "3/5" when 3 of 5
				// are opened. alMb receives the summed amount of every slot.
				string countStr = GetReceivedCount(redEnvelopeStateList,out alMb)+"/"+redEnvelopeStateList.Count;
				m_ReceiveInfo.text = SystemTips.GetTipsContent("Guild_ReceiveInforAndResidue",countStr,alMb.ToString());		
			}

			m_MbIcon.InitItem(2,false,false);
			m_MbIcon.SetViewVisible(true);
			m_ReceiveInfo.gameObject.SetActive(true);
			gameObject.SetActive(true);
		}
	}

	public int GetBestIndex(List<RedEnvelopeState> list)
	{
		int maxValue = list[0].amount;
		int maxIndex = 0;
		// Starts from slot 0, and >= lets a later equal amount win, so amounts 5, 8, 8 give index
		// 2. The list must not be empty.
		for(int i = 1; i < list.Count ; i ++)
		{
			if(list[i].amount >= maxValue)
			{
				maxValue = list[i].amount;
				maxIndex = i;
			}
		}
		return maxIndex;
	}

	public int GetReceivedCount(List<RedEnvelopeState> list,out int mb)
	{
		int totalMb = 0;
		int dataCount = 0;
		// Counts the slots that have an opener and sums the amount of every slot, opened or not.
		// It returns the count and passes the sum out through mb.
		for(int i = 0; i < list.Count; i ++)
		{
			if(list[i].openerId > 0)
			{
				dataCount ++;
			}
			if(list[i] != null)
			{
				totalMb += list[i].amount;
			}
		}
		mb = totalMb;
		return dataCount;
	}

	//	close view
	public void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
