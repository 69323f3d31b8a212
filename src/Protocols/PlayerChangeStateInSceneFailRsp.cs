/*
 * Failure response with a single ErrorID field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
