/*
 * Protobuf base contract for a player in a scene: id, name, sex, status and attributes.
 * ProtoInclude tags 100 and 101 let the dance or wedding subtypes travel as this type.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(100, typeof(DanceScenePlayerDetailInfo))]
    [ProtoInclude(101, typeof(WeddingScenePlayerDetailInfo))]
    public class ScenePlayerDetailInfo
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public string playerName;

        [ProtoMember(3)]
        public int sex;

        [ProtoMember(4)]
        public int status;

        [ProtoMember(5)]
        public PlayerAttrClientNtf attrs;
    }
}
