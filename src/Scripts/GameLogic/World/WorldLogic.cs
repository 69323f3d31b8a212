/*
 * Caches the list of game lines returned by the server and tells the UI when it arrives.
 * RegistLogicMsg attaches the line-list response handler, which appends the lines and sets
 * HasGetLineList. ClearLogicData empties the list and drops the singleton.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class WorldLogic : LogicModule
{
    private static WorldLogic s_WorldLogic;

    private bool m_HasGetLineList = false;
    private List<GameLineInfo> m_GameLineList = new List<GameLineInfo>();

    public static WorldLogic worldLogic
    {
        get
        {
            if (WorldLogic.s_WorldLogic == null) { WorldLogic.s_WorldLogic = new WorldLogic(); }
            return WorldLogic.s_WorldLogic;
        }
    }

    public bool HasGetLineList
    {
        get
        {
            return m_HasGetLineList;
        }
        set
        {
            this.m_HasGetLineList = value;
        }
    }

    public List<GameLineInfo> GameLineList
    {
        get
        {
            return m_GameLineList;
        }
        // Replaces the list object; the response handler then appends to whichever list is
        // currently set.
        set
        {
            this.m_GameLineList = value;
        }
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SCENE_PLAYER_GET_LINE_LIST_RSP, OnHandleGetLineListRSP);

    }

    #region OnHandle..
    private void OnHandleGetLineListRSP(Protocols.Protocol netMsg)
    {
        var getSceneLineData = netMsg.GetBody() as Protocols.PlayerGetLineListRsp;
        if (getSceneLineData != null)
        {
            // AddRange appends, so a second response adds its lines after the first until
            // ClearLogicData empties the list.
            m_GameLineList.AddRange(getSceneLineData.listLine);
            m_HasGetLineList = true;
            EventManager.BroadcastL2UEvent("L2U_World_PlayerGetLineListRsp", MessengerMode.DONT_REQUIRE_LISTENER);
            // Two events go out after the data is stored, the second on the U2U channel.
            EventManager.BroadcastU2UEvent("L2U_PlayerAttr_ChangeAttrRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            // Reached when the body is not a PlayerGetLineListRsp; the list and the flag stay
            // unchanged.
            Debug.LogError("OnHandleGetLineListRSP is null from server");
        }
    }
    #endregion

    public override void ClearLogicData()
    {
        this.HasGetLineList = false;
        m_GameLineList.Clear();
        // The flag and the list are reset first, then the singleton is dropped so the next
        // worldLogic access creates a new instance.
        WorldLogic.s_WorldLogic = null;
    }
}
