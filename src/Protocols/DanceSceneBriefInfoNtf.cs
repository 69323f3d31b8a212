/*
 * Extends SceneBriefInfoNtf with the scene's mutable settings and a map from integer position to
 * EPositionState, which starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceSceneBriefInfoNtf : SceneBriefInfoNtf
    {
        [ProtoMember(1)]
        public DanceSceneMutableInfo info;

        [ProtoMember(2)]
        public Dictionary<int, EPositionState> dictPositionState = new Dictionary<int, EPositionState>();
    }
}
