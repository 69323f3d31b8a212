/*
 * Request with an int clothes group id (field 1) and a group name string (field 2).
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeClothesGroupNameReq : ProtoBody
    {
        [ProtoMember(1)]
        public int clothesGroupId;
        [ProtoMember(2)]
        public string groupName;
    }
}
