/*
 * Adds an integer position, an integer state and a host flag to ScenePlayerDetailInfo for protobuf
 * serialization.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceScenePlayerDetailInfo : ScenePlayerDetailInfo
    {
        [ProtoMember(1)]
        public int position;

        [ProtoMember(2)]
        public int state;

        [ProtoMember(3)]
        public bool bHost;
    }
}
