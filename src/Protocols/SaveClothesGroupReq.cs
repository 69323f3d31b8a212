/*
 * Protobuf message body with a clothes group id, its name and an int-to-int map of the group's
 * entries, initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SaveClothesGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public int clothesGroupId;
        [ProtoMember(2)]
        public string clothesGroupName;
        [ProtoMember(3)]
        public Dictionary<int, int> dictClothesGroup = new Dictionary<int, int>();
    }
}
