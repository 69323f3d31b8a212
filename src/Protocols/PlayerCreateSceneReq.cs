/*
 * Request with an integer scene type, a scene name and a password string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneType;

        [ProtoMember(2)]
        public string sceneName;

        [ProtoMember(3)]
        public string password;
    }
}
