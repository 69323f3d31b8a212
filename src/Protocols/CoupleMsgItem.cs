/*
 * One couple message: its ulong id, the sender's id and name, the text, send date, an int type,
 * and the receiving player's id and name, as protobuf fields 1 to 8.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CoupleMsgItem
    {
        [ProtoMember(1)]
        public ulong MsgId;
        [ProtoMember(2)]
        public ulong SenderId;
        [ProtoMember(3)]
        public string SenderName;
        [ProtoMember(4)]
        public string Msg;
        [ProtoMember(5)]
        public DateTime SendDate;
        [ProtoMember(6)]
        public int MsgType;
        [ProtoMember(7)]
        public ulong ReceivePlayerId;
        [ProtoMember(8)]
        public string ReceivePlayerName;
    }
}
