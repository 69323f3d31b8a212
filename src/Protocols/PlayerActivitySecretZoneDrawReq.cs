/*
 * Draw request with an activity, an int drawType and a cardIndex sent as a ushort, not an int.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneDrawReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int drawType;

        [ProtoMember(3)]
        public ushort cardIndex;
    }
}
