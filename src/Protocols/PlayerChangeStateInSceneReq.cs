/*
 * Request carrying one integer state value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public int state;
    }
}
