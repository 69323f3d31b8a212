/*
 * Popup that offers the local player a guild red envelope to open. ShowView fills in the sender,
 * wishes and size label and starts a pulsing scale on the get button. OnClickGetBtn sends the open
 * request and spins the button before closing, and HideView stops the pulse and restores the
 * button's scale. IsRotateFinish is false only while that spin runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GetEnvelopeView : MonoBehaviour {

	[SerializeField]
	private Text m_RoleName;
	[SerializeField]
	private Text m_Wishes;
	[SerializeField]
	private Text m_LevelText;
	[SerializeField]
	private FaceItem m_Head;
	[SerializeField]
	private Transform m_GetButton;
	private int m_EnvelopeId;

	public bool IsRotateFinish
	{
		get;
		set;
	}
	private TweenScale m_GetBtnTween;

	public void ShowView(RedEnvelopeInfo info)
	{
		if(info == null)
		{
			return;
		}
		IsRotateFinish = true;
		m_EnvelopeId = info.redEnvelopeId;
		m_RoleName.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(info.senderjob) + "-" + info.senderName;
		m_Wishes.text = info.message;
		// Advanced and Normal each have their own label; every other envelope type gets the small
		// label.
		if(info.envelopeType == EnvelopeType.Advanced)
		{
			m_LevelText.text = SystemTips.GetTipsContent("Guild_SendEnvelopeBig");
		}
		else if(info.envelopeType == EnvelopeType.Normal
		        )
		{
			m_LevelText.text = SystemTips.GetTipsContent("Guild_SendEnvelopeMiddle");
		}
		else
		{
			m_LevelText.text = SystemTips.GetTipsContent("Guild_SendEnvelopeSmall");
		}
		if(m_GetBtnTween != null)
		{
			m_GetBtnTween.enabled = true;
		}

		// Ping-pongs the button between full size and 95% every 0.2 seconds until HideView
		// deactivates it.
		m_GetBtnTween = TweenScale.Tween(m_GetButton.gameObject,new Vector3(0.95f,0.95f,1.0f),EaseType.Linear,LoopType.Pingpong,0.2f,null);
		m_Head.InitImageItem(info.senderId,(ESex)info.senderSex);

		gameObject.SetActive(true);
	}

	public void HideView()
	{
		if(m_GetBtnTween != null)
		{
			TweenScale.Deactive(m_GetButton.gameObject);
			m_GetButton.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
		
		gameObject.SetActive(false);
		IsRotateFinish = true;
	}
	
	public void OnClickGetBtn()
	{
		IsRotateFinish = false;
		DanceGroupOpenRedEnvelopeReq msg = new DanceGroupOpenRedEnvelopeReq();
		msg.redEnvelopeId = m_EnvelopeId;
		ClientNet.SendMessage(msg);
		
		// The request goes out before the 0.5-second spin starts, and the popup closes when the
		// spin ends, not when the server answers.
		TweenRotation.Tween(m_GetButton.gameObject,new Vector3(0.0f,360f,0.0f),true,EaseType.Linear,LoopType.None,0.5f,()=>{
			IsRotateFinish = true;
			HideView();
		});
	}

	public void OnClickClose()
	{
		HideView();
	}
}
