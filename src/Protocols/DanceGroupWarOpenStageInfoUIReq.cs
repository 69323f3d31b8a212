/*
 * Request carrying an int opCode and an int stage id, fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenStageInfoUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int opCode;
        [ProtoMember(2)]
        public int stageId;
    }
}
