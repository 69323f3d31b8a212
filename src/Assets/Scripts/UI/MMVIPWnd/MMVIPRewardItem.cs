/*
 * Extends the common item view with a claimed marker, a VIP label and a time-limited label, each
 * shown from InitItem's data.
 */
using UnityEngine;

public class MMVIPRewardItem : CommonItemBrief
{
	[SerializeField]
	private GameObject m_VipLabel;
	[SerializeField]
	private GameObject m_TimeLimited;
    [SerializeField]
    private GameObject m_IsDrawnObj;

	public bool IsDrawn
	{
		get { return m_IsDrawn; }
		set
		{
			m_IsDrawn = value;
			m_IsDrawnObj.SetActive(value);
		}
	}
	/// <summary>
	/// 是否已经领取
	/// </summary>
	private bool m_IsDrawn = false;
	

	public void InitItem(CommonItemInfo itemInfo,bool isDrawn)
	{
		base.InitItem(itemInfo, true, true);
		IsDrawn = isDrawn;

		// Both labels stay hidden without static data; the time-limited label shows when Timeout
		// is not the max date.
		m_VipLabel.SetActive(this.ItemStaticData != null && this.ItemStaticData.VIPLevelReq > 0);
		m_TimeLimited.SetActive(this.ItemStaticData != null && !GlobalFunc.IsMaxDateTime(this.ItemStaticData.Timeout));
	}
}
