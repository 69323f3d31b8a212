/*
 * Protobuf message body pairing the moving player's id with the nested ScenePlayerMoveReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ScenePlayerMoveNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong movePlayerId;

        [ProtoMember(2)]
        public ScenePlayerMoveReq req;
    }
}
