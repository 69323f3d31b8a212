/*
 * Protobuf reply mapping integer keys to ClothesGroupInfo; the map starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetClothesGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<int, ClothesGroupInfo> dictClothesGroup = new Dictionary<int, ClothesGroupInfo>();
    }
}
