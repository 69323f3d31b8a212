/*
 * Pushes PlayerActivityStatus entries in a list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityListStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<PlayerActivityStatus> activityList = new List<PlayerActivityStatus>();
    }
}
