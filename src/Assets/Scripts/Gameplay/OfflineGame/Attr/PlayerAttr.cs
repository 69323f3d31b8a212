/*
 * Holds one player's attribute data and keeps it in step with server messages. While the component
 * is enabled, one handler is registered for four protocol IDs, and that handler sends each message
 * on by its body type. Attribute notifications and change responses are applied only when this
 * component's role ID matches the main player's. Change responses merge only the keys that did not
 * fail, and they show error tips only on the main player's own GameObject. If any merged key names
 * an item type, the owner's clothing and physics model are rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using Protocols.Error;
using StaticData;

/// <summary>
/// 玩家人物属性：包括衣服，人物大小，金钱，生命等等。
/// </summary>
public class PlayerAttr : MonoBehaviour
{
    /// <summary>
    /// 试用道具相关(输入确认框)
    /// </summary>
    static TipsBoxControl.CallBKNoData kw;
    //玩家属性
    private PlayerAttrData m_AttrData = new PlayerAttrData();
    /// <summary>
    /// 玩家属性数据
    /// </summary>
    public PlayerAttrData AttrData
    {
        // Recreates an empty data object after ClearData or a null assignment, so reads through
        // AttrData never return null.
        get { return m_AttrData ?? (m_AttrData = new PlayerAttrData()); }
        set { m_AttrData = value; }
    }

    /// <summary>
    /// 玩家对象
    /// </summary>
    public GamePlayer OwnerPlayer { get; set; }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearData()
    {
        // Code that reads m_AttrData directly sees null until the next AttrData read recreates it.
        m_AttrData = null;
    }


    /// <summary>
    /// 注册逻辑的消息处理
    /// </summary>
    void RegistLogicMsg()
    {
        // All four IDs go to the same HandleNetEvent, which tells the messages apart by body type
        // rather than by ID.
        NetMsgDispatcher.RegistMsgProcesser((ushort)ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, HandleNetEvent);
        NetMsgDispatcher.RegistMsgProcesser((ushort)ProtoID.CMD_PLAYER_CHANGE_ATTR_RSP, HandleNetEvent);
        NetMsgDispatcher.RegistMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_ATTR_RSP, HandleNetEvent);
        //赠送玩家人气值
        NetMsgDispatcher.RegistMsgProcesser((ushort)ProtoID.CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_RSP, HandleNetEvent);
    }

    /// <summary>
    /// 注销逻辑的消息处理
    /// </summary>
    void UnRegisterLogicMsg()
    {
        // Uses the same delegate as RegistLogicMsg, so each handler added in OnEnable is removed
        // again in OnDisable.
        NetMsgDispatcher.UnregistMsgProcesser((ushort)ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, HandleNetEvent);
        NetMsgDispatcher.UnregistMsgProcesser((ushort)ProtoID.CMD_PLAYER_CHANGE_ATTR_RSP, HandleNetEvent);
        NetMsgDispatcher.UnregistMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_ATTR_RSP, HandleNetEvent);
        NetMsgDispatcher.UnregistMsgProcesser((ushort)ProtoID.CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_RSP, HandleNetEvent);
    }

    /// <summary>
    /// 网络事件处理
    /// </summary>
    /// <param name="protocol"></param>
    void HandleNetEvent(Protocols.Protocol protocol)
    {
        if (protocol != null && protocol.GetBody() != null)
        {
            // Matches the exact runtime type, so a subclass or an unlisted body type is ignored
            // without a log.
            Type name = protocol.GetBody().GetType();
            if (name == typeof(PlayerAttrClientNtf))
            {
                HandlePlayerAttrClientNtf((PlayerAttrClientNtf)protocol.GetBody());
            }
            else if (name == typeof(PlayerChangeAttrRsp))
            {
                HandlePlayerChangeAttrRsp((PlayerChangeAttrRsp)protocol.GetBody());
            }
            else if (name == typeof(GetPlayerAttrRsp))
            {
                HandleGetPlayerAttrRsp((GetPlayerAttrRsp)protocol.GetBody());
            }
            else if (name == typeof(PlayerAddPopularityForSomeoneRsp))
            {
                HandleAddPopularityForSomeoneRsp((PlayerAddPopularityForSomeoneRsp)protocol.GetBody());
            }
        }
        else
        {
            Debug.LogError("PlayerAttr : Handle net event null error !");
        }
    }

    /// <summary>
    /// 当前人物属性是主角
    /// </summary>
    /// <returns></returns>
    bool IsMainPlayer()
    {
        // Both the role ID and the GameObject must match, so another object carrying the same role
        // ID does not count as the main player.
        return AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId
            && gameObject.Equals(GamePlayer.MainPlayer.gameObject);
    }

    /// <summary>
    /// 重新构建玩家游戏对象
    /// </summary>
    /// <param name="dic"></param>
    void RebuildOwnPlayer(Dictionary<string , object> dic)
    {
        // Compares the name of every EItemType from None up to Max with the dictionary keys; one
        // match is enough, so the loop stops at the first.
        bool isMeetCondition = false;
        //遍历所有item类型
        for (EItemType itemType = EItemType.None; itemType < EItemType.Max; itemType++)
        {
            if (dic.ContainsKey(itemType.ToString()))
            {
                isMeetCondition = true;
                break;
            }
        }
        //只有对象处于激活状态时才进行重建
        if (isMeetCondition&& OwnerPlayer.gameObject.activeSelf)
        {
            // Runs only if a key names an item type and the owner is active; clothing info is
            // reloaded before the physics model is recreated on the Player_UI layer.
            OwnerPlayer.RoleFitting.InitClothInfo();
            StartCoroutine(OwnerPlayer.CreatePlayerPhysic(EGameLayer.Player_UI, false));
        }
    }

    /// <summary>
    /// 处理玩家属性更新通知
    /// </summary>
    /// <param name="ntf"></param>
    void HandlePlayerAttrClientNtf(PlayerAttrClientNtf ntf)
    {
        // Decode fills AttrsDict, so it must run before the dictionary is merged or scanned.
        ntf.Decode();
        if (AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            this.m_AttrData.Merge(ntf.AttrsDict);
            RebuildOwnPlayer(ntf.AttrsDict);
        }
    }

    /// <summary>
    /// 处理玩家属性改变应答
    /// </summary>
    /// <param name="rsp"></param>
    void HandlePlayerChangeAttrRsp(PlayerChangeAttrRsp rsp)
    {
        //同步属性
        if (AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // Rebuilds the accepted set from the request's own keys. For example, if keys A and B
            // were sent and dictErrors holds B, only A's requested value is merged.
            List<string> attrKeys = new List<string>(rsp.req.dictAttrs.Keys);
            for (int i = 0; i < attrKeys.Count; i++)
            {
                string key = attrKeys[i];
                if (!rsp.dictErrors.ContainsKey(key))
                {
                    dict.Add(key, rsp.req.dictAttrs[key]);
                }
                else
                {
                    // Components that share the role but are not the main player's object drop
                    // failed keys without any tip.
                    if (IsMainPlayer())
                    {
                        if (rsp.dictErrors[key] == ErrorID.ItemNotEnough)
                        {
                            // Any ItemNotEnough error, whichever key failed, is handled as a
                            // shortage of the rename item.
                            ShoppingCartLogic.Instance.HandleItemNotEnough(ServerSetting.ItemSetting.renameItemId);
                        }
                        else
                        {
                            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
                                SystemTips.GetTipsContent(rsp.dictErrors[key].ToString())
                                , string.Empty, null), delegate() { }, false);
                        }
                    }
                }
            }
            // Merge and rebuild still run when every key failed; with an empty dict,
            // RebuildOwnPlayer finds no item key and does nothing.
            this.m_AttrData.Merge(dict);
            RebuildOwnPlayer(dict);
        }
    }

    /// <summary>
    /// 处理获取玩家属性应答
    /// </summary>
    /// <param name="rsp"></param>
    void HandleGetPlayerAttrRsp(GetPlayerAttrRsp rsp)
    {
        if (rsp.errorCode == Protocols.Error.ErrorID.Success)
        {
            rsp.ntf.Decode();
            // Checks the requested player ID rather than the main player's, so each player's
            // component takes only its own data.
            if (rsp.req.playerId == AttrData.RoleId)
            {
                m_AttrData.Merge(rsp.ntf.AttrsDict);
                //更新愿望单
                m_AttrData.WishItemList = rsp.wishMap;
            }
        }
    }

    /// <summary>
    /// 处理赠送人气值应答
    /// </summary>
    /// <param name="rsp"></param>
    void HandleAddPopularityForSomeoneRsp(PlayerAddPopularityForSomeoneRsp rsp)
    {
        if (rsp.errorCode == Protocols.Error.ErrorID.Success && rsp.targetPlayerId == AttrData.RoleId)
        {
            // The response value is narrowed to int before it is stored.
            AttrData.Popularity = (int)rsp.popularityValue;
        }
    }

    /// <summary>
    /// 对象机活动
    /// </summary>
    void OnEnable()
    {
        // Registering here and removing in OnDisable means inactive objects get no attribute
        // messages.
        RegistLogicMsg();
    }

    /// <summary>
    /// 对象失活
    /// </summary>
    void OnDisable()
    {
        UnRegisterLogicMsg();
    }
}
