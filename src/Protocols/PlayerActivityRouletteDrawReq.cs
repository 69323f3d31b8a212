/*
 * Draw request with an activity id, a draw count and a version int; PlayerActivityRouletteStateNtf
 * sends the same version field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteDrawReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int drawCount;

        [ProtoMember(3)]
        public int version;
    }
}
