/*
 * Declares a protobuf-net subtype of ItemStaticData with no members of its own, carried under
 * include tag 50 of ItemStaticData.
 */
using ProtoBuf;
namespace StaticData
{
    [ProtoContract]
    public class ItemInfoStaticData : ItemStaticData
    {
    }
}
