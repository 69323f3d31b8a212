/*
 * Doodle summary subtype reporting an int CompletedPercent as field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityBriefDoodleBody : DanceGroupActivityBriefBaseBody
    {
        [ProtoMember(1)]
        public int CompletedPercent;
    }
}
