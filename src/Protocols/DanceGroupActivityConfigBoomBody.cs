/*
 * Boom configuration subtype listing one reward config per stage threshold; the list starts empty
 * rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigBoomBody : DanceGroupActivityConfigBaseBody
    {
        [ProtoMember(1)]
        public List<DGActivityBoomStageRewardItemConfigBody> ActivityBoomStageRewardItemSet = new List<DGActivityBoomStageRewardItemConfigBody>();
    }
}
