/*
 * Badge picker for changing the dance group badge. OnShowModifyBadgeBox shows the price and marks
 * the group's current badge among the child DGBadgeTogglElem entries, and the arrow buttons slide
 * the badge strip sideways. Confirming asks a yes/no question before sending the change request
 * with the last selected badge. m_IsMove is set while a slide runs and blocks further slides,
 * closing and sending until the tween calls FinishBadgeMove.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ModifyBadgeBox : MonoBehaviour {

	[SerializeField]
	private RectTransform m_BadgeGroup;
	[SerializeField]
	private RectTransform m_Mask;
	private DGBadgeTogglElem m_DGBadgeToggleElem;
	private DGBadgeTogglElem[] m_badgeElems;

	[SerializeField]
	private Text m_BadgePrice;

	[SerializeField]
	private GameObject m_LefgButton;
	[SerializeField]
	private GameObject m_RightButton;

	private bool m_IsMove = false;

	// Use this for initialization
	void Start () 
	{
		m_badgeElems = this.GetComponentsInChildren<DGBadgeTogglElem>();		
	}

	//打开修改徽章
	public void OnShowModifyBadgeBox() 
	{
		int myBadgId = MyDanceGroupData.s_MyDanceGroupData.GetMyDanceGroupBadgeID();
		// Re-fetched on every open. Called without includeInactive, GetComponentsInChildren finds
		// only active children.
		m_badgeElems = this.GetComponentsInChildren<DGBadgeTogglElem>();

		// Shows 0 when the common config is not loaded.
		m_BadgePrice.text = (MyDanceGroupData.s_MyDanceGroupData.CommonConfig == null)?"0":MyDanceGroupData.s_MyDanceGroupData.CommonConfig.DanceGroupBadgeChangeResourceAmount.ToString();
		//	清除所有徽章状态
		for(int i = 0; i < m_badgeElems.Length;i ++)
		{
			m_badgeElems[i].ClearBadgeState();
		}
		//	显示我的徽章的绿勾
		for(int i = 0;i < m_badgeElems.Length; i ++)
		{
			// The matching badge becomes the selection, so confirming without picking another
			// sends the current badge again.
			if(m_badgeElems[i].m_BadgeId == myBadgId)
			{
				m_DGBadgeToggleElem = m_badgeElems[i];
				m_DGBadgeToggleElem.SetBadgeState();
			}
		}
	}

	//	点击左箭头
	public void OnLeftBadgeButton()
	{
		if(!m_IsMove)
		{
			// Shifts the strip 120 units left over 0.5 seconds; FinishBadgeMove clears m_IsMove
			// when it ends.
			TweenPosition.Tween(m_BadgeGroup.gameObject,new Vector3(m_BadgeGroup.transform.localPosition.x-120,m_BadgeGroup.transform.localPosition.y,m_BadgeGroup.transform.localPosition.z),true,EaseType.Linear,LoopType.None,0.5f,FinishBadgeMove);
			m_IsMove = true;
		}
	}

	//	点击右箭头
	public void OnRightBadgeButton()
	{
		if(!m_IsMove)
		{
			TweenPosition.Tween(m_BadgeGroup.gameObject,new Vector3(m_BadgeGroup.transform.localPosition.x+120,m_BadgeGroup.transform.localPosition.y,m_BadgeGroup.transform.localPosition.z),true,EaseType.Linear,LoopType.None,0.5f,FinishBadgeMove);
			m_IsMove = true;
		}
	}

	//	点击徽章按钮
	public void OnSelectBadgeButton(DGBadgeTogglElem badgeToggleElem)
	{
		m_DGBadgeToggleElem = badgeToggleElem;
	}

	//	点击关闭修改徽章按钮
	public void OnCloseModifyBadge()
	{
		if(!m_IsMove)
		{
			ClearAllBadgesState();
			this.gameObject.SetActive(false);
		}
	}

	//	点击确定修改徽章
	public void OnAffirmModifyButton()
	{
		CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_WhetherContinueChange"),string.Empty,null),OnClickOk,null,false);
	}

	//	清除所有徽章状态
	private void ClearAllBadgesState()
	{
		for(int i = 0;i < m_badgeElems.Length; i ++)
		{
			m_badgeElems[i].ClearBadgeState();
		}
	}

	
	public void OnSetDanceGroupBadge(int badgeId)
	{
	}

	void FinishBadgeMove()
	{
		m_IsMove = false;
	}

	void OnClickOk()
	{
		if(!m_IsMove)
		{
			PlayerChangeDGBadgeReq curReq = new PlayerChangeDGBadgeReq();
			curReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
			curReq.newBadge = m_DGBadgeToggleElem.m_BadgeId;
			ClientNet.SendMessage(curReq);
			this.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		// The right arrow shows once the strip has moved left of its start. The left arrow shows
		// until the strip reaches its far limit; for example, a 600-wide strip in a 360-wide mask
		// hides it at x = -240.
		float groupWidth = m_BadgeGroup.sizeDelta.x;
		float maskWidth = m_Mask.sizeDelta.x;
		float groupX = m_BadgeGroup.anchoredPosition3D.x;
		m_RightButton.SetActive((groupX < -1f));
		m_LefgButton.SetActive((groupX > (maskWidth-groupWidth)));
	}
}
