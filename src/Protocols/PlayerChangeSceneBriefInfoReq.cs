/*
 * Request with a scene name and a password string, each null when it is not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeSceneBriefInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public string sceneName;

        [ProtoMember(2)]
        public string newPwd;
    }
}
