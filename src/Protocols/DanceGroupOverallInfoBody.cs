/*
 * Group base info plus a map from each EDGJob to a name string; the map starts empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOverallInfoBody
    {
        [ProtoMember(1)]
        public DanceGroupBaseInfo GroupBaseInfo;
        [ProtoMember(2)]
        public Dictionary<EDGJob, string> JobNameSet = new Dictionary<EDGJob, string>();
    }
}
