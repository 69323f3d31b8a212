/*
 * Protobuf reply with an ErrorID and mail briefs in an array that starts zero-length rather than
 * null.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleMailListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public MailBriefBody[] mails = new MailBriefBody[0];
    }
}
