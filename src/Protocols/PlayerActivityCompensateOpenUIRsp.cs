/*
 * Returns an ErrorID, the activity id, a StaticData.CompensateConf object and a description
 * string, as tags 1 to 4.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCompensateOpenUIRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int activityId;

        [ProtoMember(3)]
        public StaticData.CompensateConf conf;

        [ProtoMember(4)]
        public string Description;
    }
}
