/*
 * Prepare UI state: current and max resource with an int resource list, then current and max
 * contribution with its own list; both lists start empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPrepareUIStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int curResource;
        [ProtoMember(2)]
        public int maxResource;
        [ProtoMember(3)]
        public List<int> resourceList = new List<int>();
        [ProtoMember(4)]
        public int curContribute;
        [ProtoMember(5)]
        public int maxContribute;
        [ProtoMember(6)]
        public List<int> contributionList = new List<int>();
    }
}
