/*
 * Response with a single ErrorID named Error.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
