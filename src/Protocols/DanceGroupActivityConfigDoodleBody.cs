/*
 * Doodle configuration subtype holding a list of brush condition entries, which starts as an empty
 * list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigDoodleBody : DanceGroupActivityConfigBaseBody
    {
        [ProtoMember(1)]
        public List<DGActivityDoodleBrushItemConfigBody> DoodleBrushRequiredConditionSet = new List<DGActivityDoodleBrushItemConfigBody>();
    }
}
