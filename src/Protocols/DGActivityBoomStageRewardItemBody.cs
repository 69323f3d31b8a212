/*
 * Pairs an int ReachPoints threshold with a boolean IsDrawn, as fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivityBoomStageRewardItemBody
    {
        [ProtoMember(1)]
        public int ReachPoints;
        [ProtoMember(2)]
        public bool IsDrawn;
    }
}
