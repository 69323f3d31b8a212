/*
 * Reply for item use that reports only an ErrorID as field 1.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class ItemUseRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errCode;
    }
}
