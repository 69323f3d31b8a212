/*
 * Keeps the waiting room's players in a dictionary keyed by player id. They can be found by id or
 * by seat position, added, removed and cleared. ClearData and ClearOtherData call ClearAssertData
 * on each entry they drop, so its body is released or moved away first. RemovePlayer drops only
 * the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 等待舞蹈房间团队信息(4个位置)
/// </summary>
public class WaitRoomTeamInfo
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    Dictionary<ulong, WaitRoomPlayerInfo> m_DancePlayerDic = new Dictionary<ulong, WaitRoomPlayerInfo>();

    public WaitRoomTeamInfo()
    {
    }

    /// <summary>
    /// 通过id玩家信息
    /// </summary>
    /// <returns>The player by identifier.</returns>
    /// <param name="playerId">Player identifier.</param>
    public WaitRoomPlayerInfo GetPlayerById(ulong playerId)
    {
        WaitRoomPlayerInfo player = null;
        m_DancePlayerDic.TryGetValue(playerId, out player);
        return player;
    }

    public void RemovePlayer(ulong playerId)
    {
        // Only the entry is dropped; ClearAssertData is not called, so the player's body stays
        // with the caller.
        m_DancePlayerDic.Remove(playerId);
    }

    public WaitRoomPlayerInfo AddPlayer(WaitRoomPlayerInfo data)
    {
        // Keyed by PlayerInfo.playerId, so PlayerInfo must be set. Returns null when the player is
        // added. On a duplicate id it returns the existing entry, logs an error and does not store
        // the new data.
        WaitRoomPlayerInfo result = GetPlayerById(data.PlayerInfo.playerId);
        if (result == null)
        {
            m_DancePlayerDic.Add(data.PlayerInfo.playerId, data);
        }
        else
        {
            Debug.LogError("WaitRoomTeamInfo already AddPlayer " + data.PlayerInfo.playerId);
        }

        return result;
    }

    /// <summary>
    /// 通过位置索引得到玩家信息
    /// </summary>
    /// <returns>The player by position.</returns>
    /// <param name="PositionId">Position identifier.</param>
    public WaitRoomPlayerInfo GetPlayerByPosition(int PositionId)
    {
        WaitRoomPlayerInfo result = null;

        foreach (WaitRoomPlayerInfo item in m_DancePlayerDic.Values)
        {
            // A linear scan that returns the first match in dictionary enumeration order, or null
            // if none matches. Every stored entry needs a non-null PlayerInfo.
            if (item.PlayerInfo.position == PositionId)
            {
                result = item;
                break;
            }
        }

        return result;
    }

    public List<WaitRoomPlayerInfo> GetWholePlayers()
    {
        List<WaitRoomPlayerInfo> list = new List<WaitRoomPlayerInfo>();
        // Returns a new list, so adding to or removing from it does not change the stored players.
        list.AddRange(m_DancePlayerDic.Values);
        return list;
    }

    public void ClearData()
    {
        foreach (var item in m_DancePlayerDic)
        {
            item.Value.ClearAssertData();
        }

        m_DancePlayerDic.Clear();
    }
    
    public void ClearOtherData(ulong playerId)
    {
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while enumerating it throws InvalidOperationException. The entry for playerId is kept as
        // is, and its body is not touched.
        List<ulong> removeKeys = new List<ulong>();
        foreach (var item in m_DancePlayerDic)
        {
            if(item.Key != playerId)
            {
                item.Value.ClearAssertData();
                removeKeys.Add(item.Key);
            }
        }

        foreach (ulong key in removeKeys)
        {
            m_DancePlayerDic.Remove(key);
        }
    }

}
