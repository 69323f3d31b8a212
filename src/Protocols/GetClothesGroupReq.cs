/*
 * Protobuf request body with no fields of its own declared here.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetClothesGroupReq : ProtoBody
    {
    }
}
