/*
 * Doodle activity state carried by GetDGActivityDoodlenInfoRsp: doodles available, completed
 * percent, and whether the finish reward was drawn.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivityDoodleInfoBody
    {
        [ProtoMember(1)]
        public int AvailableDoodleCount;
        [ProtoMember(2)]
        public int CompletedPercent;
        [ProtoMember(3)]
        public bool HasDrawnFinishReward;
    }
}
