/*
 * Reply to an announcement edit: the ErrorID result and the contents it returns.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupAnnouncementRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public string NewContents;
    }
}
