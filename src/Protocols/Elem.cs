/*
 * Protobuf-serializable rank list entry: a player's id, name, sex, level, two vip integers, icon,
 * a time, a long value and GroupName.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class Elem
    {
        [ProtoMember(1)]
        public ulong id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public int sex;

        [ProtoMember(4)]
        public int level;

        [ProtoMember(5)]
        public int vip;

        [ProtoMember(6)]
        public int isVip;

        [ProtoMember(7)]
        public string icon;

        /// <summary>
        /// Serialized through protobuf-net's built-in DateTime handling, not as a plain integer
        /// field.
        /// </summary>
        [ProtoMember(8)]
        public DateTime time;

        [ProtoMember(9)]
        public long value;

        [ProtoMember(10)]
        public string GroupName;
    }
}
