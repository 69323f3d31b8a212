/*
 * Named clothes group holding an int-to-int map; the initializer keeps the map non-null after
 * construction or deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ClothesGroupInfo
    {
        [ProtoMember(1)]
        public string clothesGroupName;
        [ProtoMember(2)]
        public Dictionary<int, int> dictClothesGroup = new Dictionary<int, int>();
    }
}
