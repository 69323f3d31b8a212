/*
 * Adds a text line to the item icon: remaining time for equipment, otherwise an "X" count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonItemBrief : CommonItemBase
{
	[SerializeField]
	private Text m_CountText;

	#region normal
	public virtual void InitItem(CommonItemInfo itemInfo, bool showModel = true, bool canBuy = true)
	{
		base.InitItem(itemInfo.ItemId, showModel, canBuy);

		if (ItemStaticData != null)
		{
			if (ItemStaticData.IsEquip())
			{
				// Equipment shows its remaining time instead of a count.
				SetTimeToShow(itemInfo.LeftTime, m_CountText);
			}
		    else
			{
				m_CountText.text = itemInfo.Count > 0 ? "X" + itemInfo.Count : string.Empty;
			}
		}
		else if (SpecialResData != null)
		{
			// Special resources show the count even when it is zero or negative.
			m_CountText.text = "X" + itemInfo.Count;
		}
	}

    //设置时间 分钟以下的显示 xx分钟 小时or天
	private void SetTimeToShow(int time, Text uiText)
    {
		// time is taken as seconds, and each unit is rounded down. For example, 5000 gives 83
		// minutes, then 1 hour; 90000 gives 25 hours, shown as 1 day. Negative means forever, and
		// 0 shows nothing.
		if (time < 0)
		{
			uiText.text = (SystemTips.GetTipsContent("All_Forever"));
		}
		else if (time == 0)
		{
			uiText.text = string.Empty;
		}
		else
		{
			int seconds = time % 60;
			int minutes = time / 60;
			if (minutes == 0)
			{
				uiText.text = seconds + SystemTips.GetTipsContent("All_Second");
			}
			else if (minutes < 60)
			{
				uiText.text = minutes + SystemTips.GetTipsContent("All_Minute");
			}
			else
			{
				int hours = minutes / 60;
				if (hours < 24)
				{
					uiText.text = hours + SystemTips.GetTipsContent("All_Hour");
				}
				else
				{
					int days = hours / 24;
					uiText.text = days + SystemTips.GetTipsContent("All_Day");
				}
			}
		}
	}



    #endregion

}
