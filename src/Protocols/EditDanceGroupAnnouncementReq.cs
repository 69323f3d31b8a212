/*
 * Request that replaces the announcement of group GroupId with NewContents.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupAnnouncementReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public string NewContents;
    }
}
