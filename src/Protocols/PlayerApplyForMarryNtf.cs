/*
 * Wraps a PlayerApplyForCoupleNtf unchanged as its single field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryNtf : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerApplyForCoupleNtf ntf;
    }
}
