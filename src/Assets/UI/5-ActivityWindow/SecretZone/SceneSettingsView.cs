/*
 * Keeps a set of setting switch items in step with player-setting events while the panel is
 * active. Listeners are added in OnEnable and removed in OnDisable, guarded by a flag so they are
 * never added or removed twice. A response for one setting type refreshes the first matching
 * switch, while a general notification or ShowView refreshes every switch.
 */
using Protocols;
using UnityEngine;

public class SceneSettingsView : MonoBehaviour {
    [SerializeField]
    private SettingsSwitchItem[] m_ItemList;

    /// <summary>
    /// Set only while both listeners are registered, so the enable and disable paths stay paired.
    /// </summary>
    private bool m_IsEventsRegistered = false;

    public void ShowView() {
        RefreshSwitches();

        // Switches are refreshed before activation; if the object was inactive, SetActive then
        // runs OnEnable, which registers the listeners.
        gameObject.SetActive(true);
    }

    public void OnCloseView() {
        gameObject.SetActive(false);
    }

    private void OnEnable() {
        if (!m_IsEventsRegistered) {
            m_IsEventsRegistered = true;

            EventManager.AddL2UEventListener<EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", HandlePlayerSettingRsp);
            EventManager.AddL2UEventListener("L2U_PlayerSettings_PlayerSettingNtf", HandlePlayerSettingNtf);
        }
    }

    private void OnDisable() {
        if (m_IsEventsRegistered) {
            m_IsEventsRegistered = false;

            EventManager.RemoveL2UEventListener<EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", HandlePlayerSettingRsp);
            EventManager.RemoveL2UEventListener("L2U_PlayerSettings_PlayerSettingNtf", HandlePlayerSettingNtf);
        }
    }

    private void HandlePlayerSettingRsp(EPlayerSettingType settingType) {
        if (m_ItemList.Length == 0) return;
        for (int i = 0; i < m_ItemList.Length; i++) {
            SettingsSwitchItem _item = m_ItemList[i];
            if (_item.SettingType == settingType) {
                _item.RefreshItem();
                break;
            }
        }
    }

    private void HandlePlayerSettingNtf() {
        RefreshSwitches();
    }

    private void RefreshSwitches() {
        if (m_ItemList.Length == 0) return;
        for (int i = 0; i < m_ItemList.Length; i++) {
            m_ItemList[i].RefreshItem();
        }
    }
}
