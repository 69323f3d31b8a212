/*
 * Protobuf-serializable friend entry shared by friend lists, the blacklist and change
 * notifications: id, puid, names, sex, level, VIP data, icon, online, lover and same-group flags,
 * a call value and a position.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendInfo
    {
        [ProtoMember(1)]
        public ulong id;
        [ProtoMember(2)]
        public string puid;
        [ProtoMember(3)]
        public string name;
        [ProtoMember(4)]
        public string remarksName;
        [ProtoMember(5)]
        public ESex sex;
        [ProtoMember(6)]
        public int level;
        [ProtoMember(7)]
        public bool isVIP;
        [ProtoMember(8)]
        public int vipLevel;
        [ProtoMember(9)]
        public string headIcon;
        [ProtoMember(10)]
        public bool isOnline;
        [ProtoMember(11)]
        public bool isLover;
        [ProtoMember(12)]
        public bool isInSameDanceGroup;
        [ProtoMember(13)]
        public int call;
        /// <summary>
        /// Pre-created, so it is non-null after deserialization even when the sender omits it.
        /// </summary>
        [ProtoMember(14)]
        public FriendPositionInfo position = new FriendPositionInfo();
    }
}
