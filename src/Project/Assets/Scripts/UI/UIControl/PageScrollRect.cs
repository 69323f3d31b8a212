/*
 * Turns drag gestures on a ScrollRect into page-turn callbacks and places an optional scrollbar
 * slider for the current page. The drag axis is x when only horizontal scrolling is on, and y
 * otherwise. Awake reads the threshold, slider and slider length from a PageScrollRectSettings on
 * the same object; without one, the threshold is 0 and no slider is used.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageScrollRect : ScrollRect
{
	public Action OnGoPrePageAction
	{
		get;
		set;
	}
	public Action OnGoNextPageAction
	{
		get;
		set;
	}
	public bool ShowScrollBar
	{
		get
		{
			return this.m_ShowScrollBar;
		}
		set
		{
			if (this.m_ScrollbarSlider != null)
			{
				this.m_ScrollbarSlider.gameObject.SetActive(value);
			}
			this.m_ShowScrollBar = value;
		}
	}

	[SerializeField]
	private float m_BeginDragPos;

	private int m_DistanceToTurnPage;

	private bool m_ShowScrollBar;

	private Image m_ScrollbarSlider;

	private float m_ScrollbarLength;

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		if (base.horizontal && !base.vertical)
		{
			this.m_BeginDragPos = eventData.position.x;
		}
		else
		{
			this.m_BeginDragPos = eventData.position.y;
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		float dragDistance = 0f;
		if (base.horizontal && !base.vertical)
		{
			dragDistance = eventData.position.x - this.m_BeginDragPos;
		}
		else
		{
			dragDistance = eventData.position.y - this.m_BeginDragPos;
		}
		// The distance must exceed the threshold strictly. A positive distance (right or up) calls
		// the next-page action, and a negative one calls the previous-page action.
		if (Mathf.Abs(dragDistance) > this.m_DistanceToTurnPage)
		{
			if (dragDistance > 0f)
			{
				this.OnReadyGoNextPage();
			}
			else
			{
				this.OnReadyGoPrePage();
			}
		}
	}

	/// <summary>
	/// Spreads the slider's positions symmetrically around zero: with 4 pages and a length of 200,
	/// page 1 sits at 75 and page 4 at -75. An invalid count or a single page hides the bar, and it
	/// stays hidden until a caller sets ShowScrollBar again.
	/// </summary>
	public void ResetScorllBar(int currentPage, int totalPage)
	{
		if (this.ShowScrollBar)
		{
			if (currentPage > 0 && totalPage > 0)
			{
				if (currentPage != 1 || totalPage != 1)
				{
					float x = ((totalPage + 1f) / 2f - currentPage) * this.m_ScrollbarLength / totalPage;
					this.m_ScrollbarSlider.rectTransform.anchoredPosition3D = new Vector3(x, this.m_ScrollbarSlider.rectTransform.anchoredPosition3D.y, 0f);
					return;
				}
			}
			this.ShowScrollBar = false;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.GetSettings();
		this.ShowScrollBar = false;
	}

	private void GetSettings()
	{
		PageScrollRectSettings pageScrollRectSettings = base.gameObject.GetComponent<PageScrollRectSettings>();
		if (pageScrollRectSettings != null)
		{
			this.m_ScrollbarSlider = pageScrollRectSettings.ScrollBarSlider;
			this.m_DistanceToTurnPage = pageScrollRectSettings.DistanceToTurnPage;
			this.m_ScrollbarLength = pageScrollRectSettings.ScrollBarLength;
		}
	}

	private void OnReadyGoPrePage()
	{
		if (this.OnGoPrePageAction != null)
		{
			this.OnGoPrePageAction.Invoke();
		}
	}

	private void OnReadyGoNextPage()
	{
		if (this.OnGoNextPageAction != null)
		{
			this.OnGoNextPageAction.Invoke();
		}
	}
}
