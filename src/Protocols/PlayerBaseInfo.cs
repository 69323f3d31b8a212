/*
 * Plain protobuf-net contract rather than a ProtoBody, describing one player; PlayerChatNtf and
 * PlayerInvitePlayerJoinSceneReqNtf embed it. The VIP flag and the VIP level travel as separate
 * fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBaseInfo
    {
        [ProtoMember(1)]
        public ulong id;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public ESex sex;
        [ProtoMember(4)]
        public int level;
        [ProtoMember(5)]
        public bool isVIP;
        [ProtoMember(6)]
        public int vipLevel;
        [ProtoMember(7)]
        public string headIcon;
        [ProtoMember(8)]
        public FriendPositionInfo position;
    }
}
