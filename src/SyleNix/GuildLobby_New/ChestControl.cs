/*
 * Shows the contents of a chest as a row of item briefs. When clicked, it announces each received
 * item as a bubble tip and closes. Each time the window is shown, the previous item objects are
 * destroyed and one is created per entry copied from ItemBagLogic's ChestList; disabling the
 * window destroys them too. The shared item detail view is attached on show and freed after hide.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using Protocol = Protocols;
using StaticData;

/// <summary>
/// 宝箱物品显示界面
/// </summary>
public class ChestControl : UIWindow
{
	[SerializeField]
	private GameObject m_Content;
	[SerializeField]
	private GameObject m_ItemParent;
	[SerializeField]
	private GameObject m_ItemPreb;
	/// <summary>
	/// Item objects created in ReadyToShow; they are destroyed on each show and on disable.
	/// </summary>
	private readonly List<GameObject> m_ItemList = new List<GameObject>();
	private readonly List<ItemAddInfo> m_RewardDataList = new List<ItemAddInfo>(); //宝箱中的物品

	public void OnPointerClick()
	{
		// One bubble per reward: props report their count, while clothes, accessories and jewelry
		// report their duration. Other item kinds get no bubble. Ids absent from ItemStaticData
		// are looked up as special resources and report a count.
		for (int i = 0; i < m_RewardDataList.Count; i++)
		{
			ItemStaticData tempItem = GlobalFunc.GetStaticDataById<ItemStaticData>(m_RewardDataList[i].ItemId);
			if (tempItem != null)
			{
				if (tempItem.IsProps())
					CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", new[] { tempItem.Name, m_RewardDataList[i].ItemCount.ToString() }));
				else if (tempItem.IsCloth() || tempItem.IsAccessory() || tempItem.IsJewelry())
					CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems2", new[] { tempItem.Name, GlobalFunc.GetItemDurationStr(m_RewardDataList[i].ItemDuration) }));
			}
			else
			{
			    var SRStatic = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(m_RewardDataList[i].ItemId);
			    if (SRStatic != null)
			    {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", new[] { SRStatic.Res, m_RewardDataList[i].ItemCount.ToString() }));
                }
			}
		}

		SetViewVisible(false);
		UIManager.HideUI(EWndID.UI_Chest);
	}

    protected override void PrepareToShow(object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(transform);
    }

	protected override void ReadyToShow(object uiData)
	{
		if (m_ItemList.Count != 0)
		{
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                Destroy(m_ItemList[i]);
            }
            m_ItemList.Clear();
		}

		m_RewardDataList.Clear();
		// The entries are copied into this list, so entries later added to or removed from
		// ChestList do not change what this window shows or announces.
		m_RewardDataList.AddRange(ItemBagLogic.Instance.ChestList);

		for (int i = 0; i < m_RewardDataList.Count; i++)
		{
			GameObject item = (GameObject)(Instantiate(m_ItemPreb));
			item.transform.SetParent(m_ItemParent.transform);
			item.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			item.transform.localScale = Vector3.one;

			CommonItemInfo info = new CommonItemInfo
			{
				ItemId = m_RewardDataList[i].ItemId,
				Count = m_RewardDataList[i].ItemCount,
				LeftTime = m_RewardDataList[i].ItemDuration
			};

			item.GetComponent<CommonItemBrief>().InitItem(info);
            m_ItemList.Add(item);
		}

		//调整容器宽度
		m_ItemParent.GetComponent<RectTransform>().sizeDelta = (m_RewardDataList.Count >= 5) ? new Vector2(415, 0) : new Vector2(85 * m_RewardDataList.Count - 10, 0);

		SetViewVisible(true);
	}

    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
    }

	protected override void OnDoDisable()
	{
		if (m_ItemList.Count != 0)
		{
			for (int i = 0; i < m_ItemList.Count; i++)
            {
                Destroy(m_ItemList[i]);
			}
			m_ItemList.Clear();
		}
	}

	private void SetViewVisible(bool flag)
	{
		m_Content.SetActive(flag);
	}
}
