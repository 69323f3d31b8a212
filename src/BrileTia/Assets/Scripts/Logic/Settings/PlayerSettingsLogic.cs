/*
 * Owns one PlayerSettingsData, created in the private constructor and never replaced, and updates
 * it from server messages. A setting-change response applies the one setting echoed in its request
 * field; a notification applies a whole setting map. Each update is followed by an L2U broadcast
 * so the UI can refresh. ClearLogicData empties the data but keeps s_Instance, so the same object
 * and data remain in use.
 */
using System;
using Protocols;
using Error = Protocols.Error;
using UnityEngine;

public class PlayerSettingsLogic : LogicModule
{
    #region 字段及属性

    private static PlayerSettingsLogic s_Instance;
    /// <summary>
    /// readonly, so GetPlayerSettingsData always returns the same object, and callers holding it
    /// see later updates.
    /// </summary>
    private readonly PlayerSettingsData m_PlayerSettingsData;

    private PlayerSettingsLogic()
    {
        m_PlayerSettingsData = new PlayerSettingsData();
    }

    private static readonly object LockObj = new object();

    public static PlayerSettingsLogic Instance
    {
        get
        {
            if (s_Instance == null)
            {
                lock (LockObj)
                {
                    s_Instance = new PlayerSettingsLogic();
                }
            }
            return s_Instance;
        }
    }

    #endregion // Fields

    #region 方法

    public override void RegistLogicMsg()
    {
        base.RegistLogicMsg();
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_SETTING_RSP, OnHandlePlayerSettingRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_SETTING_NTF, OnHandlePlayerSettingNtf);
    }

    public override void ClearLogicData()
    {
        base.ClearLogicData();
        m_PlayerSettingsData.ClearData();
    }

    public PlayerSettingsData GetPlayerSettingsData()
    {
        return m_PlayerSettingsData;
    }

    //修改用户设置返回
    private void OnHandlePlayerSettingRsp(Protocol protocol)
    {
        PlayerSettingRsp packet = protocol.GetBody() as PlayerSettingRsp;

        if (packet != null)
        {
            if (packet.errorCode != Error.ErrorID.Success)
            {
                // 返回错误信息
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent(SystemTips.GetTipsContent(packet.errorCode.ToString()),
                        String.Empty), null, false);
                return;
            }

            // The type and value come from the request echoed in the response, and the int flag
            // becomes a bool: isOpen 1 gives true, 0 gives false.
            m_PlayerSettingsData.UpdatePlayerSettingsByType(packet.req.settingType, packet.req.isOpen != 0);
            // The setting type is sent with the event so listeners can tell which setting changed.
            EventManager.BroadcastL2UEvent("L2U_PlayerSettings_PlayerSettingRsp", packet.req.settingType, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    //用户设置通知
    private void OnHandlePlayerSettingNtf(Protocol protocol)
    {
        PlayerSettingNtf ntf = protocol.GetBody() as PlayerSettingNtf;

        if (ntf != null)
        {
            // The notification carries a full map, so several settings are updated in a single
            // call.
            m_PlayerSettingsData.UpdatePlayerSettings(ntf.settingMap);
            EventManager.BroadcastL2UEvent("L2U_PlayerSettings_PlayerSettingNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    #endregion // Methods
}
