/*
 * Protobuf contract holding only the invite countdown, in seconds.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneSetting
    {
        [ProtoMember(1)]
        public int inviteCountDownSeconds;
    }
}
