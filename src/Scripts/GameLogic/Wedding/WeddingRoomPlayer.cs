/*
 * Client-side record of one player in the wedding scene, filled from a server detail entry and
 * kept current by movement updates. DoDecode copies the identity, status and transform, and flags
 * whether the entry is the main player. UpdatePosition overwrites only the transform fields.
 * ConverToBusinessCardInfo copies the identity fields into a new BusinessCardInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class WeddingRoomPlayer
{
    public bool m_IsMainPlayer = false;
    public ulong m_RoleId;
    public string m_RoleName = string.Empty;
    public Protocols.ESex m_RoleSex;
    public EWeddingScenePlayerStatus m_PlayerStatus;
    public string m_HeadUrl = string.Empty;
    public int m_VipLevel;
    public bool m_IsVip;
    public int m_Level;
    public PlayerAttrData m_AttrData = new PlayerAttrData();

    public float fOrient;
    public float fDirectionX;
    public float fDirectionZ;
    public float fPosX;
    public float fPosY;
    public float fPosZ;

    public GamePlayer m_GamePlayer;

    public void DoDecode(WeddingScenePlayerDetailInfo playerinfo)
    {
        m_RoleId = playerinfo.playerId;
        m_RoleName = playerinfo.playerName;
        m_RoleSex = (ESex)playerinfo.sex;
        m_PlayerStatus = (EWeddingScenePlayerStatus)playerinfo.status;
        // The null checks let decoding run before the main player or its attributes exist; in that
        // case the entry is marked as not the main player.
        if (GamePlayer.MainPlayer != null && GamePlayer.MainPlayer.PlayerAttr != null && m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_IsMainPlayer = true; //当前请求的数据是包括自己的，所以先进行判断
        }
        else
        {
            m_IsMainPlayer = false;
        }
        m_VipLevel = playerinfo.vipLevel;
        m_IsVip = playerinfo.isVip;
        m_Level = playerinfo.level;
        this.fOrient = playerinfo.fOrient;
        this.fDirectionX = playerinfo.fDirectionX;
        this.fDirectionZ = playerinfo.fDirectionZ;
        this.fPosX = playerinfo.fPosX;
        this.fPosY = playerinfo.fPosY;
        this.fPosZ = playerinfo.fPosZ;
    }

    /// <summary>
    /// Identity, status and level are left untouched; only orientation, direction and position
    /// change.
    /// </summary>
    public void UpdatePosition(ScenePlayerMoveReq positionInfo)
    {
        this.fOrient = positionInfo.fOrient;
        this.fDirectionX = positionInfo.fDirectionX;
        this.fDirectionZ = positionInfo.fDirectionZ;
        this.fPosX = positionInfo.fPosX;
        this.fPosY = positionInfo.fPosY;
        this.fPosZ = positionInfo.fPosZ;
    }

    public BusinessCardInfo ConverToBusinessCardInfo()
    {
        // Only id, name, sex, VIP flag, level and VIP level go into the card; m_HeadUrl,
        // m_AttrData and the transform are not copied.
        BusinessCardInfo businessInfo = new BusinessCardInfo();
        businessInfo.RoleId = m_RoleId;
        businessInfo.RoleName = m_RoleName;
        businessInfo.Sex = m_RoleSex;
        businessInfo.IsVIP = m_IsVip;
        businessInfo.Level = m_Level;
        businessInfo.VIPLevel = m_VipLevel;
        return businessInfo;
    }
}
