/*
 * ModeRoundInfo subtype adding an int ball count and an int mark as protobuf fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AuditionModeRoundInfo : ModeRoundInfo
    {
        [ProtoMember(1)]
        public int ballCount;

        [ProtoMember(2)]
        public int mark;
    }
}
