/*
 * Notification contract with no members, so its type is the only information it conveys.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class HastenToReadyNtf : ProtoBody
    {
    }
}
