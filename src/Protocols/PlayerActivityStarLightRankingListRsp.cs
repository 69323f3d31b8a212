/*
 * Reply contract with no members, so no ranking entries travel in it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarLightRankingListRsp : ProtoBody
    {
    }
}
