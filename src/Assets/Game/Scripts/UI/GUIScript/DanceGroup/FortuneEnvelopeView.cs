/*
 * Pages the guild red envelope list three at a time into a fixed set of FortuneEnvelopeElem slots,
 * and keeps the page label and the previous/next buttons in step. Setting CurPage or TotalPage
 * runs RefreshButtonState, which also clamps the current page into range. ReFreshEnvelope then
 * slices the shared list for that page.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Protocols;

public class FortuneEnvelopeView : MonoBehaviour {

	[SerializeField]
	private Text m_Page;
	[SerializeField]
	private FortuneEnvelopeElem[] m_EnvelopeElems;

	private int m_CurPage = 1;
	private int m_TotalPage = 1;
	[SerializeField]
	private Text m_MbQuantity;
	private int m_EveryPageCount = 3;

	[SerializeField]
	Button m_PreButton;
	[SerializeField]
	Button m_NextButton;

	private int CurPage
	{
		get
		{
			return m_CurPage;
		}
		set
		{
			m_CurPage = value;
			RefreshButtonState();
		}
	}

	private int TotalPage
	{
		set
		{
			m_TotalPage = value;
			RefreshButtonState();
		}
	}

	public void OnClickNextPage()
	{
		// This bounds check, together with the clamping in RefreshButtonState, keeps the page
		// between 1 and the total.
		if(CurPage < m_TotalPage)
		{
			CurPage ++ ;
		}
		ReFreshEnvelope();
	}

	public void OnClickPrePage()
	{
		if(CurPage > 1)
		{
			CurPage -- ;
		}
		ReFreshEnvelope();
	}

	public void ReFreshEnvelope(List<RedEnvelopeInfo> list)
	{
		if(list != null)
		{
			for(int i = 0; i < list.Count; i ++)
			{
				if(i < m_EnvelopeElems.Length)
				{
					m_EnvelopeElems[i].ReFresh(list[i]);
					m_EnvelopeElems[i].gameObject.SetActive(true);
				}
			}
			// Slots past the supplied entries are hidden, so a last page holding one envelope
			// shows only the first slot.
			if(list.Count < m_EnvelopeElems.Length)
			{
				for(int i = list.Count ; i < m_EnvelopeElems.Length; i ++)
				{
					m_EnvelopeElems[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void ReFreshEnvelope()
	{
		List<RedEnvelopeInfo> list = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData.EnvelopeList;
		// Ceiling division: 7 envelopes give 7/3 + 1 = 3 pages. An empty list gives 0, which is
		// raised to 1 below.
		TotalPage = list.Count/m_EveryPageCount + (list.Count%m_EveryPageCount > 0 ?1:0);
		if(m_TotalPage <=1)
		{
			TotalPage = 1;
		}
		SetPageText();
		List<RedEnvelopeInfo> newList = new List<RedEnvelopeInfo>();
		if(m_CurPage >= 1 && m_CurPage <= m_TotalPage)
		{
			int startId = (m_CurPage - 1)*m_EveryPageCount;
			// The end index is capped at the list size, so page 3 of 7 envelopes takes only index
			// 6.
			int endId = (startId + m_EveryPageCount) >= list.Count ? list.Count : (startId + m_EveryPageCount);
			for(int i = startId ; i < endId ; i ++)
			{
				newList.Add(list[i]);
			}
			ReFreshEnvelope(newList);
		}
	}

	public void RefreshOwnMoney()
	{
		m_MbQuantity.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
	}

	void Start () 
	{
		CurPage = 1;
	}

	private void SetPageText()
	{
		m_Page.text = m_CurPage+"/"+m_TotalPage;
	}

	private void RefreshButtonState()
	{
		// Because the clamping happens here, shrinking TotalPage also pulls an out-of-range
		// current page back to the last page. For example, page 3 becomes page 2 when the list
		// drops to 4 envelopes.
		if(m_CurPage <= 1)
		{
			m_CurPage = 1;
		}
		m_PreButton.interactable = (m_CurPage > 1) ? true : false;
		if(m_CurPage >= m_TotalPage)
		{
			m_CurPage = m_TotalPage;
		}
		m_NextButton.interactable = (m_CurPage < m_TotalPage) ? true : false;
	}
}
