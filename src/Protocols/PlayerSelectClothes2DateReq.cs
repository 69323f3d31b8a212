/*
 * Protobuf message body carrying an activity id and a second int id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSelectClothes2DateReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int id;
    }
}
