/*
 * Fills one entry of the guild red envelope list with a status badge, the wishes text, the
 * sender's face, name and send time, and the reward item. On click it asks for the detail view of
 * its envelope id.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
public class FortuneEnvelopeElem : MonoBehaviour {

	[SerializeField]
	private Text m_Wishes;
	[SerializeField]
	private Image m_StateImage;

	[SerializeField]
	private Sprite[] m_StateSprites;
	[SerializeField]
	private FaceItem m_Head;
	[SerializeField]
	private Text m_RoleName;
	[SerializeField]
	private Text m_SendTime;
	[SerializeField]
	private CommonItemBase m_RewardItem;
	[SerializeField]
	private Text m_RewardItemQuantity;

	private int m_EnvelopeId;

	public void ReFresh(RedEnvelopeInfo infor)
	{
		m_StateImage.gameObject.SetActive(true);
		// Expired envelopes use sprite 2. Otherwise the state from the shared envelope data picks
		// sprite 0 for NotFinish and sprite 1 for Received or Complete, and any other state hides
		// the badge.
		if(infor.expired)
		{
			m_StateImage.sprite = m_StateSprites[2];
		}
		else
		{
			EnvelopeState state = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData.GetEnvelopeState(infor);
			if(state == EnvelopeState.NotFinish)
			{
				m_StateImage.sprite = m_StateSprites[0];
			}
			else if(state == EnvelopeState.Received)
			{
				m_StateImage.sprite = m_StateSprites[1];
			}
			else if(state == EnvelopeState.Complete)
			{
				m_StateImage.sprite = m_StateSprites[1];
			}
			else
			{
				m_StateImage.gameObject.SetActive(false);
			}
		}
		m_EnvelopeId = infor.redEnvelopeId;
		// Messages of up to 16 characters are shown whole. Longer ones are cut to their first 10
		// characters plus "...", so a 20-character message shows as 13 characters.
		if(infor.message.Length <= 16)
		{
			m_Wishes.text = infor.message;
		}
		else
		{
			string s = infor.message.Substring(0, 10);
			m_Wishes.text = s + "...";
		}

		//show head pic
		m_Head.InitImageItem(infor.senderId,(ESex)infor.senderSex);
		m_RoleName.text = infor.senderName;
		m_SendTime.text = infor.sendTime.ToString("yyyy/MM/dd HH:mm");
		m_RewardItem.InitItem(infor.rewardItem.itemId,true,true);
		m_RewardItem.SetViewVisible(true);
		// The quantity label appears only when the reward id has item static data.
		if(GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(infor.rewardItem.itemId) != null)
		{
			m_RewardItemQuantity.gameObject.SetActive(true);
			m_RewardItemQuantity.text = "X" + infor.rewardItem.itemCount.ToString();
		}
		else
		{
			m_RewardItemQuantity.gameObject.SetActive(false);
		}
	}

	public void OnClick()
	{
		EventManager.BroadcastU2UEvent("U2U_Guild_OnShowEnveopeView",true,m_EnvelopeId,MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
