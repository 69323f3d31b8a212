/*
 * Shows one on/off player setting as a sliding checkmark and asks the server to flip it on click.
 * The displayed state changes only when RefreshItem reads the stored settings again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSwitchItem : MonoBehaviour {
	[SerializeField]
	Protocols.EPlayerSettingType m_SettingType;
	[SerializeField]
	GameObject m_LabelOn;
	[SerializeField]
	GameObject m_LableOff;
	[SerializeField]
	RectTransform m_CheckmarkRect;
	[SerializeField]
	float m_OnPos;
	[SerializeField]
	float m_OffPos;

	bool m_IsOn;

	public bool IsOn{
		get{
			return m_IsOn;
		}
		private set{
			m_IsOn = value;
			// Only x moves, between the two configured positions. Y is kept and z is zeroed.
			m_CheckmarkRect.anchoredPosition3D = new Vector3 (m_IsOn ? m_OnPos : m_OffPos, m_CheckmarkRect.anchoredPosition3D.y, 0);
		}
	}
	public Protocols.EPlayerSettingType SettingType{
		get{
			return m_SettingType;
		}
	}

	public void RefreshItem(){
		IsOn = PlayerSettingsLogic.Instance.GetPlayerSettingsData ().GetPlayerSettingsByType (m_SettingType);
	}
	public void OnSwitchClick(){
		SendPlayerSettingReq (!IsOn);
	}
	void SendPlayerSettingReq(bool isOn){
		Protocols.PlayerSettingReq req = new Protocols.PlayerSettingReq ();
		// Sent as a byte: 1 for on, 0 for off.
		req.isOpen = (byte)(!isOn ? 0 : 1);
		req.settingType = SettingType;
		ClientNet.SendMessage (req);
		NetWaitControl.StartWaiting (Protocols.ProtoID.CMD_PLAYER_SETTING_RSP);
	}
}
