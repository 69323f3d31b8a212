/*
 * Matching reply contract, also empty, so it serializes none of its own fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipRsp : ProtoBody
    {
    }
}
