/*
 * Single-item equip request contract with no declared fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipReq : ProtoBody
    {
    }
}
