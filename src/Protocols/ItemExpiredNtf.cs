/*
 * Expiry notification contract with no members, so receivers learn nothing beyond its type.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemExpiredNtf : ProtoBody
    {
    }
}
