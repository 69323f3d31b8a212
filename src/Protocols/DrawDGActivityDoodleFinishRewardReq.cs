/*
 * Protobuf request identifying, by uint GroupId, the group whose doodle finish reward is drawn.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityDoodleFinishRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
