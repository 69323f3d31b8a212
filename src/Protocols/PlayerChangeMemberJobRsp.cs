/*
 * Response returning an ErrorID along with the same id and EDGJob fields that the request has.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMemberJobRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public ulong id;
        [ProtoMember(3)]
        public EDGJob job;
    }
}
