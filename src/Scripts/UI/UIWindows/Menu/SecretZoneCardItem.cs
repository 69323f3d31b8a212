/*
 * Shows one card in a secret-zone draw grid: its reward item, name, quality background and a cover
 * that hides unopened cards. InitItem must run first, because it stores the owning SecretZoneView,
 * which the IsDrawing setter and the click handler both call back into. PlayAnim flips the card
 * open by waiting, then tweening the cover and content in sequence. IsDrawing is set to true when
 * the animation starts and back to false when it finishes, and each change tells the view to
 * refresh.
 */
using UnityEngine;
using System.Collections;
using Protocols;
using System;
using UnityEngine.UI;

public class SecretZoneCardItem : MonoBehaviour
{
	[SerializeField]
    private Image m_Cover;
    [SerializeField]
    private GameObject m_Content;
    [SerializeField]
    private SecretZoneRewardItem m_RewardItem;
    [SerializeField]
    private Text m_ItemNameTxt;
    [SerializeField]
    private Image m_Bkg;
    [SerializeField]
    private Sprite[] m_BkgSprites;
    private SecretZoneView m_MainView;
    /// <summary>
    /// Written directly by InitItem so that a reset does not trigger the view refresh in the
    /// IsDrawing setter.
    /// </summary>
    private bool m_IsDrawing = false;

    public ushort Index { get; private set; }
    public bool WaitForRsp { get; set; }
	public bool IsDrawing
	{
		get { return m_IsDrawing; }
		set
		{
			m_IsDrawing = value;
            m_MainView.RefreshDrawingStatus();

			
		}
	}
    public bool IsOpen { get; set; }

    public void InitItem(ushort index, SecretZoneCard card, SecretZoneView mainView)
    {
        Index = index;
        m_MainView = mainView;
        m_IsDrawing = false;
        m_RewardItem.InitItem(new CommonItemInfo() {ItemId = card.cardItem.ItemId, Count = card.cardItem.ItemCount, LeftTime = card.cardItem.ItemDuration }, card.quality);
        m_RewardItem.SetViewVisible(true);
        m_ItemNameTxt.text = m_RewardItem.ItemStaticData != null ? m_RewardItem.ItemStaticData.Name : String.Empty;
        // An opened card has its cover collapsed to x-scale 0, so its content shows; an unopened
        // card keeps the cover at full scale.
        IsOpen = card.opened == 0 ? false : true;
        m_Cover.transform.localScale = new Vector3(card.opened == 0 ? 1 : 0,1,1);
        // Quality 1 uses the first background sprite and any other quality uses the second.
        m_Bkg.sprite = m_BkgSprites[card.quality == 1 ? 0 : 1];

        // Cancels any pending DoAnim from earlier use of this item, so a stale flip cannot run
        // after re-initialisation.
        StopAllCoroutines();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Updates the reward, name, open flag and background, but leaves the cover scale untouched, so
    /// visible open state only changes through InitItem or the flip animation.
    /// </summary>
    public void RefreshItem(SecretZoneCard card)
    {
        m_RewardItem.InitItem(new CommonItemInfo() {ItemId = card.cardItem.ItemId, Count = card.cardItem.ItemCount, LeftTime = card.cardItem.ItemDuration }, card.quality);
        m_RewardItem.SetViewVisible(true);
        m_ItemNameTxt.text = m_RewardItem.ItemStaticData != null ? m_RewardItem.ItemStaticData.Name : String.Empty;
        IsOpen = card.opened == 0 ? false : true;
        m_Bkg.sprite = m_BkgSprites[card.quality == 1 ? 0 : 1];
    }
    public void OnCoverClick()
    {
        // Clicks pass through while a server response is awaited or while no flip is playing, so a
        // running animation blocks new clicks otherwise.
        if (WaitForRsp || !IsDrawing)
        {
            m_MainView.OnCardItemClick(this);
        }
    }

    public void ReleaseAtlas()
    {
        m_RewardItem.ReleaseAtlas();
    }

	public void PlayAnim(float time)
    {
        IsDrawing = true;

        StartCoroutine(DoAnim(time));
    }

	/// <summary>
	/// Takes time plus 0.3 seconds in total: the delay, then 0.15 s to shrink the cover, then 0.15
	/// s to grow the content back from x-scale 0.
	/// </summary>
	private IEnumerator DoAnim(float time)
    {
        yield return new WaitForSeconds(time);
        m_Content.transform.localScale = new Vector3(0, 1, 1);

        TweenScale.Tween(m_Cover.gameObject, new Vector3(0,1,1), EaseType.Linear, LoopType.None, 0.15f, delegate()
        {
            TweenScale.Tween(m_Content, Vector3.one, EaseType.Linear, LoopType.None, 0.15f, delegate()
             {
                 IsDrawing = false;
             });

        });
    }
}
