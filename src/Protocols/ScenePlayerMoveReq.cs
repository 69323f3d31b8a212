/*
 * Protobuf message body giving a scene id, a 3D position, a direction with only X and Z
 * components, and an fOrient float.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ScenePlayerMoveReq : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneID;

        [ProtoMember(2)]
        public float fPosX;

        [ProtoMember(3)]
        public float fPosY;

        [ProtoMember(4)]
        public float fPosZ;

        [ProtoMember(5)]
        public float fDirectionX;

        [ProtoMember(6)]
        public float fDirectionZ;

        [ProtoMember(7)]
        public float fOrient;
    }
}
