/*
 * Protobuf contract recording one draw: the role's name, the item id, count and duration, and the
 * creation time.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RouletteDrawRecord
    {
        [ProtoMember(1)]
        public string roleName;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int itemCount;

        [ProtoMember(4)]
        public int itemDuration;

        [ProtoMember(5)]
        public DateTime createTime;
    }
}
