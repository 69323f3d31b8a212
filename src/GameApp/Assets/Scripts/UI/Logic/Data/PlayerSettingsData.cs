/*
 * Keeps the player's on/off settings keyed by EPlayerSettingType and pushes each change straight
 * into the running game. Both update paths, one typed setting or a byte-keyed batch, write the
 * dictionary and then call ApplyPlayerSetting, so stored value and live effect change together.
 */
using System.Collections.Generic;
using Protocols;

public class PlayerSettingsData
{
    /// <summary>
    /// 玩家各种设置的集合表
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<EPlayerSettingType, bool> m_SettingsDict;

    public PlayerSettingsData()
    {
        m_SettingsDict = new Dictionary<EPlayerSettingType, bool>();
    }

    /// <summary>
    /// 根据设置类型获得设置是对还是错
    /// </summary>
    /// <param name="switchType"></param>
    /// <returns></returns>
    public bool GetPlayerSettingsByType(EPlayerSettingType switchType)
    {
        // A type never stored reads as off, so callers get false before any update arrives and
        // after ClearData.
        return m_SettingsDict.ContainsKey(switchType) && m_SettingsDict[switchType];
    }

    /// <summary>
    /// 更新玩家设置数据
    /// </summary>
    /// <param name="switchType"></param>
    /// <param name="isOn"></param>
    public void UpdatePlayerSettingsByType(EPlayerSettingType switchType, bool isOn)
    {
        // Overwrites an existing key instead of calling Add, which would throw on a duplicate key.
        if (m_SettingsDict.ContainsKey(switchType))
            m_SettingsDict[switchType] = isOn;
        else
            m_SettingsDict.Add(switchType, isOn);

        // Runs even when the value did not change, so repeating a call repeats its side effects.
        ApplyPlayerSetting(switchType, isOn);

    }

    /// <summary>
    /// 更新玩家设置数据
    /// </summary>
    /// <param name="dict"></param>
    public void UpdatePlayerSettings(Dictionary<byte, byte> dict)
    {
        if (dict != null)
        {
            foreach (var item in dict)
            {
                // Byte keys are cast straight to the enum; a key with no matching member is still
                // stored and falls to the default branch when applied.
                EPlayerSettingType switchType = (EPlayerSettingType)item.Key;
                // Any non-zero byte means on: 0 gives false, while 1 or 255 give true.
                bool isOn = item.Value == 0 ? false : true;
                if (m_SettingsDict.ContainsKey(switchType))
                    m_SettingsDict[switchType] = isOn;
                else
                    m_SettingsDict.Add(switchType, isOn);

                ApplyPlayerSetting(switchType, isOn);
            }
        }
    }

    /// <summary>
    ///  清空数据
    /// </summary>
    public void ClearData()
    {
        // Only forgets stored values; effects already applied, such as the music switch, stay as
        // they were.
        m_SettingsDict.Clear();
    }

    /// <summary>
    /// 应用玩家的设置
    /// </summary>
    /// <param name="settingType"></param>
    /// <param name="isOn"></param>
    void ApplyPlayerSetting(EPlayerSettingType settingType, bool isOn)
    {
        // GameSound, CloseScene and DancePerspective have no live effect here and are only stored.
        switch (settingType)
        {
            case EPlayerSettingType.BackgroundMusic:
                BgMusicManager.Instance.EnableBgMusic = isOn;
                break;
            case EPlayerSettingType.ClothSpecialEffects:
                // Only players currently in Dancer status get their buffs toggled; null entries
                // are skipped.
                foreach (var item in WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(Protocols.EDanceScenePlayerStatus.Dancer))
                {
                    if (item != null)
                        item.PlayerBody.EnableBuffs(isOn);
                }

                break;
            case EPlayerSettingType.StrangerInvite:
                // Hides the invite views whether the setting was turned on or off.
                CommonUI.Instance.BeInvitedSceneView.HideAll();
                break;
            case EPlayerSettingType.ApplyForCouple:
                CommonUI.Instance.ExpressLoveControl.HideAll();
                break;
            case EPlayerSettingType.GameSound:
                break;
            case EPlayerSettingType.CloseScene:
                break;
            case EPlayerSettingType.DancePerspective:
                break;
            default:
                break;
        }
    }
}
