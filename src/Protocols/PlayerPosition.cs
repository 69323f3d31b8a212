using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerPosition
    {
        [ProtoMember(1)]
        public int inSceneState;

        [ProtoMember(2)]
        public int sceneIndex;
    }
}
