/*
 * Response holding a single error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateSceneRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
