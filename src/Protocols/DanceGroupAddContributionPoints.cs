/*
 * Message type that adds no fields to ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupAddContributionPoints : ProtoBody
    {
    }
}
