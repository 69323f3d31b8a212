/*
 * Holds values set in the inspector that PageScrollRect reads once in Awake from the same
 * GameObject: the drag threshold, the slider image and the slider's travel length.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageScrollRectSettings : MonoBehaviour
{
	public int DistanceToTurnPage
	{
		get
		{
			return this.m_DistanceToTurnPage;
		}
	}
	public Image ScrollBarSlider
	{
		get
		{
			return this.m_ScrollBarSlider;
		}
	}
	public float ScrollBarLength
	{
		get
		{
			return this.m_ScrollBarLength;
		}
	}

	[SerializeField]
	private int m_DistanceToTurnPage;

	[SerializeField]
	private Image m_ScrollBarSlider;

	[SerializeField]
	private float m_ScrollBarLength;
}
