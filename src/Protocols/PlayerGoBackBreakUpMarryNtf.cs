/*
 * Empty notification type that declares no serialized fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGoBackBreakUpMarryNtf : ProtoBody
    {
    }
}
