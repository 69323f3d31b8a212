/*
 * Item remove request contract with no serialized fields declared here.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemRemoveReq : ProtoBody
    {
    }
}
