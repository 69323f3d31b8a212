/*
 * Queues tip strings and shows them one at a time as pooled bubble objects that move from the
 * bottom anchor to the top anchor. Push adds text and turns on processing. Update takes the head
 * of the queue once at least m_Interval seconds have passed since the last tip. ShowTip borrows an
 * object from BubbleTipsPool and hands it back when its move ends. Tips are dropped while the
 * player is in the dance or wedding scene unless forced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleTipsControl : MonoBehaviour
{
	[SerializeField]
	private RectTransform m_Bottom;

	[SerializeField]
	private float m_Duration;

	[SerializeField]
	private int m_InitItemCount;

	[SerializeField]
	private float m_Interval;

	[SerializeField]
	private GameObject m_TipItemPreb;

	[SerializeField]
	private RectTransform m_Top;

	private Transform m_Transform;
	private BubbleTipsPool m_BubbleTipsPool;
	private DateTime m_LastTipTime;
	private bool m_Processing;

	private readonly List<string> m_TipsStrList = new List<string>();

	/// <summary>
	/// 添加一个提示信息
	/// </summary>
	public void Push(string tip, bool isForceShow = false)
	{
		// A forced tip is queued even in the dance or wedding scene; the list overload has no such
		// override.
		if (CanShowView() || isForceShow)
		{
			m_TipsStrList.Add(tip);
			m_Processing = true;
		}
	}

	/// <summary>
	/// 添加一组提示信息
	/// </summary>
	public void Push(List<string> tipsList)
	{
		if (CanShowView())
		{
			m_TipsStrList.AddRange(tipsList);
			m_Processing = true;
		}
	}

	public void SetVisible(bool flag)
	{
		gameObject.SetActive(flag);
	}

	/// <summary>
	/// 清空提示消息
	/// </summary>
	public void ClearAllTips()
	{
		m_TipsStrList.Clear();
		// Update also clears this flag by itself once the queue runs dry.
		m_Processing = false;
	}

	private void ShowTip(string tip)
	{
		GameObject tipObj = m_BubbleTipsPool.GetOne();
		var tipText = tipObj.GetComponentInChildren<Text>();
		tipText.text = tip;
		var tipItem = tipObj.GetComponent<TipItem>() ?? tipObj.AddComponent<TipItem>();
		if (tipItem != null)
		{
			tipItem.StartMove(m_Bottom.localPosition, m_Top.localPosition, false, 2,
				() =>
				{
					// Returning the object to the pool in the move callback lets a later tip reuse
					// it.
					m_BubbleTipsPool.FreeOne(tipObj);
				}, true);
		}
	}

	#region 生命周期相关

	private void Awake()
	{
		DontDestroyOnLoad(this);
		m_Transform = transform;
		m_Processing = false;
		// MinValue makes the first queued tip show on the next Update, whatever m_Interval is.
		m_LastTipTime = DateTime.MinValue;
		m_BubbleTipsPool = new BubbleTipsPool(m_TipItemPreb, m_Bottom.localPosition, m_Transform, m_InitItemCount);
	}

	private void Update()
	{
		if (m_Processing)
		{
			if (m_TipsStrList.Count > 0)
			{
				var curTime = DateTime.Now;
				if (curTime.Subtract(m_LastTipTime).TotalSeconds >= m_Interval)
				{
					ShowTip(m_TipsStrList[0]);
					m_TipsStrList.RemoveAt(0);
					m_LastTipTime = curTime;
				}
			}
			else
			{
				m_Processing = false;
			}
		}
	}

	#endregion

	#region 各场景相关状态处理

	bool CanShowView()
	{
		return GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCESCENE && 
			GlobalDefine.s_CurPlayerLocation != EPlayerLocation.WEDDINGSCENE;
	}

	#endregion
}
