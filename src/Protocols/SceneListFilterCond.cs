/*
 * Protobuf contract pairing a conditon code with an int param.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneListFilterCond
    {
        [ProtoMember(1)]
        public int conditon;

        [ProtoMember(2)]
        public int param;
    }
}
