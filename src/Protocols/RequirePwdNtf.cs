/*
 * Protobuf message body carrying only the scene id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RequirePwdNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneId;
    }
}
