/*
 * Protobuf request naming a group and the integer ReachPoints whose reward is drawn.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int ReachPoints;
    }
}
