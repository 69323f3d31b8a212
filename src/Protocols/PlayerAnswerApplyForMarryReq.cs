/*
 * Pairs a scene id with a whole PlayerAnswerApplyForCoupleReq nested as tag 2, so it reuses the
 * couple answer's fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForMarryReq : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneId;

        [ProtoMember(2)]
        public PlayerAnswerApplyForCoupleReq req;
    }
}
