/*
 * Request counterpart that also has no members and sends no field data.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class HastenToReadyReq : ProtoBody
    {
    }
}
