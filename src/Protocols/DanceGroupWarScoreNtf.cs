/*
 * Dance group war score notice with no fields, so its body is empty.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarScoreNtf : ProtoBody
    {
    }
}
