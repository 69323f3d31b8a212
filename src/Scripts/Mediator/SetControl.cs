/*
 * Drives the settings window: two tabs switched by toggles, a list of setting switches, three
 * account buttons and tutorial highlights. Opening selects the first tab and refreshes the
 * switches and buttons. While enabled, the window takes setting responses and notifications
 * relayed as local events and refreshes the matching switch or all of them. Tutorial steps are
 * triggered on show, and a highlight is drawn one frame later over the second toggle or the
 * match-teaching button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.UI;

public class SetControl : UIWindow {
	[SerializeField]
	List<SettingsSwitchItem> m_SwitchItemList;
	[SerializeField]
	GameObject m_PersonalCenterBtn;
	[SerializeField]
	GameObject m_GameBbsBtn;
	[SerializeField]
	GameObject m_FeedbackBtn;

	[SerializeField]
	List<Toggle> m_Toggles;
	[SerializeField]
	RectTransform m_Setting;
	[SerializeField]
	RectTransform m_MatchTeach;
	[SerializeField]
	RectTransform m_AuditionMatchBtn;

	/// <summary>
	/// Index in m_Toggles of the tab now shown. -1 means none, so after closing, choosing any
	/// listed toggle counts as a change.
	/// </summary>
	int m_CurTab = -1;

	protected override void PrepareToShow(object uiData){
		// Selects the first toggle on every open. OnClickTab only switches panels when its index
		// differs from m_CurTab, which OnClickClose resets.
		m_Toggles [0].isOn = true;
		base.PrepareToShow (uiData);
		RefreshSwitches ();
		RefreshMomoBtns();
	}
	protected override void ReadyToShow(object uiData){
		GuideData.Instance.Trigger (EGuideStep.MatchTeach_SelectTeachTab);
	}

	protected override void OnDoEnable(){
		GuideData.Instance.RegisterResponse (EGuideStep.MatchTeach_SelectTeachTab, ShowGuide);
		GuideData.Instance.RegisterResponse (EGuideStep.MatchTeach_ClickTeachBtn, ShowGuide);
		base.OnDoEnable ();
		// Setting responses carry the changed type, so only that switch refreshes. Notifications
		// carry nothing and refresh every switch.
		EventManager.AddL2UEventListener<Protocols.EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", HandlePlayerSettingRsp);
		EventManager.AddL2UEventListener ("L2U_PlayerSettings_PlayerSettingNtf", HandlePlayerSettingNtf);
	}
	protected override void OnDoDisable(){
		base.OnDoDisable ();
		EventManager.RemoveL2UEventListener<Protocols.EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", HandlePlayerSettingRsp);
		EventManager.RemoveL2UEventListener ("L2U_PlayerSettings_PlayerSettingNtf", HandlePlayerSettingNtf);
	}

	public void OnClickMatchTeach(int idx){
		Protocols.GetNewbieTeachReq req = new Protocols.GetNewbieTeachReq ();
		// The button index is cast straight to the dance-mode enum, so the index bound in the UI
		// must match that enum's values. The waiting state lasts until the newbie-teach response
		// arrives.
		req.mode = (Protocols.EDanceMode)(idx);
		ClientNet.SendMessage (req);
		NetWaitControl.StartWaiting (Protocols.ProtoID.CMD_MUSIC_GET_NEWBIE_TEACH_RSP);
	}
	public void OnClickTab(Toggle toggle){
		if (toggle.isOn) {
			int num = m_Toggles.IndexOf (toggle);
			if (m_CurTab != num) {
				// The chosen toggle is locked so it cannot be clicked off. Any other toggle still
				// locked from an earlier choice is unlocked and turned off. Example: going from
				// tab 0 to tab 1 locks toggle 1, then unlocks toggle 0 and clears it.
				toggle.interactable = false;
				for (int i = 0; i < m_Toggles.Count; i++) {
					if (i != num && !m_Toggles [i].interactable) {
						m_Toggles [i].interactable = true;
						m_Toggles [i].isOn = false;
					}
				}
				m_CurTab = num;
				RefreshTab (m_CurTab);
				GuideData.Instance.Trigger (EGuideStep.MatchTeach_ClickTeachBtn);
			}
		}
	}

	public void OnClickClose(){
		m_CurTab = -1;

		UIManager.HideUI (EWndID.UI_GameSetting);
	}
	public void OnClickFanPage(){//显示MOMO 粉丝墙页面
		PCommonLogic.SendIntegralWallMessage();
	}
	public void OnClickswitch(){//显示MOMO 切换账号页面
		CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Are you sure that you want to switch the account?","Tips",null),switchaccount);
	}
	private void switchaccount(){
		PCommonLogic.SendSwitchAccountMessage();
	}
	public void OnClickFeedBack(){//显示MOMO 反馈页面
		PCommonLogic.SendContactUsMessage();
	}
	private void RefreshSwitches(){
		if (m_SwitchItemList.Count == 0) {
			return;
		}
		for (int i = 0; i < m_SwitchItemList.Count; i++) {
			m_SwitchItemList[i].RefreshItem();
		}
	}
	private void RefreshMomoBtns()
	{
		m_PersonalCenterBtn.SetActive(ServerSetting.SwitchSetting.playerSetting);
		m_GameBbsBtn.SetActive(ServerSetting.SwitchSetting.playerSetting);
		m_FeedbackBtn.SetActive(ServerSetting.SwitchSetting.playerSetting);
	}
	private void HandlePlayerSettingRsp(Protocols.EPlayerSettingType settingType){
		if (m_SwitchItemList.Count == 0) {
			return;
		}
		for (int i = 0; i < m_SwitchItemList.Count; i++) {
			SettingsSwitchItem item = m_SwitchItemList [i];
			if (item.SettingType == settingType) {
				item.RefreshItem ();
				return;
			}
		}
	}
	private void HandlePlayerSettingNtf(){
		RefreshSwitches ();
	}

	private void RefreshTab(int tab){
		// Tab 0 shows settings and tab 1 the match-teaching panel. Any other index leaves both as
		// they are.
		switch(tab){
		case 0:
			m_MatchTeach.gameObject.SetActive (false);
			m_Setting.gameObject.SetActive (true);
			break;
		case 1:
			m_MatchTeach.gameObject.SetActive (true);
			m_Setting.gameObject.SetActive (false);
			break;
		default:
			break;
		}
	}

	private void ShowGuide(){
		// A coroutine cannot start on an inactive object, so a guide response that arrives while
		// the window is hidden is dropped.
		if (isActiveAndEnabled) {
			StartCoroutine (DrawGuide ());
		}
	}
	private void HideGuide(){
		if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == UICanvas.transform) {
			CommonUI.Instance.CommonGuide.Free ();
		}
	}
	IEnumerator DrawGuide(){
		// Waits one frame before reading the current step and the target's position.
		yield return null;
		if (GuideData.Instance.CurrentStep == EGuideStep.MatchTeach_SelectTeachTab) {
			RectTransform rt = m_Toggles [1].gameObject.GetComponent<RectTransform> ();
			CommonUI.Instance.CommonGuide.ShowUI (UICanvas.transform, new GuidePosData[1]{new GuidePosData(rt.position,rt.rect)},true);
		} else if (GuideData.Instance.CurrentStep == EGuideStep.MatchTeach_ClickTeachBtn) {
			CommonUI.Instance.CommonGuide.ShowUI (UICanvas.transform, new GuidePosData[1]{new GuidePosData(m_AuditionMatchBtn.position,m_AuditionMatchBtn.rect)},true);
		}
	}
}
