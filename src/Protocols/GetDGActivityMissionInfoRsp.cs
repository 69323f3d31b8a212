/*
 * Protobuf reply with an ErrorID and DGActivityMissionBody entries, a list that starts empty
 * rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityMissionInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DGActivityMissionBody> MissionSet = new List<DGActivityMissionBody>();
    }
}
