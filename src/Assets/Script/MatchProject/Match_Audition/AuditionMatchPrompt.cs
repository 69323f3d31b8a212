/*
 * Drives the section prompt. PromptLevel grows a bar from zero width back to its original size
 * over the given time, ChangeLevel writes a round's ball count into the label, and DeactivePrompt
 * hides the prompt and clears the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuditionMatchPrompt : MonoBehaviour
{
	// Element
	[SerializeField] private Transform m_PromptRoot = null;
	[SerializeField] private RectTransform m_LevelRect = null;
	[SerializeField] private Text m_LevelInfo = null;
	private Vector2 m_LevelOriSize = Vector2.zero;

	// Mono
	private void Awake()
	{
		// Original size is captured here, before any PromptLevel shrinks it.
		m_LevelOriSize = m_LevelRect.sizeDelta;
	}

	// Interface
	public void PromptLevel(float fPromptTime)
	{
		Vector2 orizero = m_LevelOriSize;
		orizero.x = 0;
		m_LevelRect.sizeDelta = orizero;
		m_PromptRoot.gameObject.SetActive(true);
		TweenSize.Tween(m_LevelRect.gameObject, m_LevelOriSize, EaseType.Linear, LoopType.None, fPromptTime, null);
	}
	
	public void DeactivePrompt()
	{
		m_PromptRoot.gameObject.SetActive(false);
		m_LevelInfo.text = string.Empty;
	}

	public void ChangeLevel(int nRoundLevel)
	{
		m_LevelInfo.text = nRoundLevel.ToString();
	}
}
