using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerPositionInfo
    {
        [ProtoMember(1)]
        public int sceneIndex;
        [ProtoMember(2)]
        public int inSceneState;
    }
}
