/*
 * Protobuf message body giving the scene id, the leaving player's id and the scene type that was
 * left.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveSceneNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneId;

        [ProtoMember(2)]
        public ulong leavePlayerId;

        [ProtoMember(3)]
        public int leaveSceneType;
    }
}
