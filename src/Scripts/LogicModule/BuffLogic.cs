/*
 * Keeps the player's buffs keyed by buff id in a singleton that is created on first use and fed by
 * four server notifications. The full-list notification replaces the whole dictionary, while the
 * add, update and remove notifications edit one entry each. Every notification handler that
 * changes the dictionary then broadcasts one UI event that needs no listener. GetSortedBuffs reads
 * the dictionary, drops entries whose timeout has passed by server time, and orders the rest by
 * their static-data index, then by id.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;

public class BuffLogic : LogicModule
{
    private static BuffLogic s_BuffLogic = null;

    private Dictionary<int, BuffData> m_DictBuffs = new Dictionary<int, BuffData>();

    public static BuffLogic Instance
    {
        get
        {
            if (s_BuffLogic == null)
            {
                s_BuffLogic = new BuffLogic();
            }
            return s_BuffLogic;
        }
    }

    public Dictionary<int, BuffData> DictBuffs
    {
        get { return m_DictBuffs; }
        set
        {
            // A null value is stored as an empty dictionary, so readers never see null. The
            // broadcast runs on every assignment, even when the contents are unchanged.
            m_DictBuffs = value ?? new Dictionary<int, BuffData>();
            BroadcastBuffChanged();
        }
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_BUFF_PLAYER_BUFF_NTF, OnHandlePlayerBuffNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_BUFF_PLAYER_ADD_BUFF_NTF, OnHandleAddBuffNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_BUFF_PLAYER_REMOVE_BUFF_NTF, OnHandleRemoveBuffNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_BUFF_PLAYER_UPDATE_BUFF_NTF, OnHandleUpdateBuffNtf);
    }

    public override void ClearLogicData()
    {
        // Empties the dictionary without broadcasting, unlike the notification handlers.
        m_DictBuffs.Clear();
    }

    public List<BuffData> GetSortedBuffs()
    {
        List<BuffData> list = new List<BuffData>();
        foreach (var item in m_DictBuffs)
        {
            // A timeout of DateTime.MinValue means the buff never expires. Any other timeout must
            // be strictly later than the current server time, so a buff whose timeout equals now
            // is already dropped.
            if (item.Value.Timeout == System.DateTime.MinValue || item.Value.Timeout > ServerTime.Instance.CurServerTime)
            {
                list.Add(item.Value);
            }
        }
        list.Sort((a, b) =>
        {
            // Example: buffs with index 2 and index 5 sort with the index-2 buff first. Two buffs
            // with the same index fall back to ascending id. Ids missing from static data get
            // int.MaxValue and sort last.
            int result = GetBuffIndex(a.Id).CompareTo(GetBuffIndex(b.Id));
            return result != 0 ? result : a.Id.CompareTo(b.Id);
        });
        return list;
    }

    private int GetBuffIndex(int buffId)
    {
        BuffStaticData data = StaticDataVisitor.Instance.GetDataById<BuffStaticData>(buffId);
        return data != null ? data.Index : int.MaxValue;
    }

    private void BroadcastBuffChanged()
    {
        EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_PlayerBuffNtf, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandlePlayerBuffNtf(Protocol protocol)
    {
        PlayerBuffNtf ntf = protocol.GetBody() as PlayerBuffNtf;
        if (ntf != null)
        {
            // Assigning through the property, not the field, turns a null dictionary into an empty
            // one and fires the broadcast.
            DictBuffs = ntf.m_dictBuffs;
        }
    }

    private void OnHandleAddBuffNtf(Protocol protocol)
    {
        PlayerAddBuffNtf ntf = protocol.GetBody() as PlayerAddBuffNtf;
        if (ntf != null && ntf.buff != null)
        {
            // The indexer inserts or overwrites, so an add for an id already present acts exactly
            // like the update handler.
            m_DictBuffs[ntf.buff.Id] = ntf.buff;
            BroadcastBuffChanged();
        }
    }

    private void OnHandleRemoveBuffNtf(Protocol protocol)
    {
        PlayerRemoveBuffNtf ntf = protocol.GetBody() as PlayerRemoveBuffNtf;
        // Remove returns false for an unknown id, so nothing is broadcast when no buff was
        // dropped.
        if (ntf != null && m_DictBuffs.Remove(ntf.buffId))
        {
            BroadcastBuffChanged();
        }
    }

    private void OnHandleUpdateBuffNtf(Protocol protocol)
    {
        PlayerUpdateBuffNtf ntf = protocol.GetBody() as PlayerUpdateBuffNtf;
        if (ntf != null && ntf.buff != null)
        {
            m_DictBuffs[ntf.buff.Id] = ntf.buff;
            BroadcastBuffChanged();
        }
    }
}
