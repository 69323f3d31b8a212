/*
 * Pairs one waiting-room player's scene record with the spawned GamePlayer body. ClearAssertData
 * releases both, but the main role's body is moved away and kept rather than destroyed. IsStatus
 * and the business-card conversion read from this pair.
 */
using UnityEngine;
using Protocols;

/// <summary>
/// 房间团队：区域玩家详细信息
/// </summary>
public class WaitRoomPlayerInfo
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    DanceScenePlayerDetailInfo m_PlayerInfo;

    /// <summary>
    /// 玩家
    /// </summary>
    GamePlayer m_PlayerBody;

    /// <summary>
    /// 玩家信息
    /// </summary>
    /// <value>The player info.</value>
    public DanceScenePlayerDetailInfo PlayerInfo
    {
        get { return m_PlayerInfo; }
        set
        { m_PlayerInfo = value; }
    }

    /// <summary>
    /// 玩家
    /// </summary>
    /// <value>The player body.</value>
    public GamePlayer PlayerBody
    {
        get { return m_PlayerBody; }
        set { m_PlayerBody = value; }
    }

    /// <summary>
    /// 清楚所有数据
    /// </summary>
    public void ClearAssertData()
    {
        if (PlayerBody != null)
        {
            if (PlayerBody.IsMainRole)
            {
                // The main role's body is not destroyed: it is moved to local position (10000,
                // 10000, 10000), and m_PlayerBody keeps pointing to it.
                m_PlayerBody.transform.localPosition = Vector3.one * 10000f;
            }
            else
            {
                GamePlayer.DestoryGamePlayer(PlayerBody);
                PlayerBody = null;
            }
        }
        m_PlayerInfo = null;
    }

    /// <summary>
    /// 是否是某种状态
    /// </summary>
    /// <param name="status">Status.</param>
    public bool IsStatus(EDanceScenePlayerStatus status)
    {
        // Compares the enum's integer value with the record's status field. Returns false while no
        // record is set, such as after ClearAssertData.
        return PlayerInfo != null && (int)status == PlayerInfo.status;
    }

    /// <summary>
    /// 转换成名片信息
    /// </summary>
    public BusinessCardInfo ConverToBusinessCardInfo()
    {
        BusinessCardInfo info = new BusinessCardInfo();
        // Needs both PlayerInfo and PlayerBody to be set. Id, name and sex come from the record;
        // VIP flag, level and VIP level come from the body's attribute data.
        info.RoleId = m_PlayerInfo.playerId;
        info.RoleName = m_PlayerInfo.playerName;
        info.Sex = ((ESex)m_PlayerInfo.sex);
        info.IsVIP = m_PlayerBody.PlayerAttr.AttrData.IsVip;
        info.Level = m_PlayerBody.PlayerAttr.AttrData.Level;
        info.VIPLevel = m_PlayerBody.PlayerAttr.AttrData.VipLevel;

        return info;
    }
}
