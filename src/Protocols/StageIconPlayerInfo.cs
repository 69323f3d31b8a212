/*
 * A player's base info together with a dance group id, a challenge mark and a challenge star
 * count.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StageIconPlayerInfo
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;
        [ProtoMember(2)]
        public uint groupId;
        [ProtoMember(3)]
        public int challengeMark;
        [ProtoMember(4)]
        public int challengeStar;
    }
}
