/*
 * Standalone contract, not a ProtoBody, holding a teacher name and sex, an int-to-int default
 * cloth map and a raw stage byte array.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NewbieTeachNtf
    {
        [ProtoMember(1)]
        public string teacherName;
        [ProtoMember(2)]
        public ESex teacherSex;
        [ProtoMember(3)]
        public Dictionary<int, int> dictDefaultCloth = new Dictionary<int, int>();
        [ProtoMember(4)]
        public byte[] stage;
    }
}
