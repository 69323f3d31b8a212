/*
 * Failure response with a single ErrorID field named error.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeSceneBriefInfoFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
