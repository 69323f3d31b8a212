/*
 * Protobuf-serializable pair of integers for a friend's position: sceneIndex and inSceneState.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendPositionInfo
    {
        [ProtoMember(1)]
        public int sceneIndex;
        [ProtoMember(2)]
        public int inSceneState;
    }
}
