/*
 * Notice with an unsigned long id, a mark, a total mark, and per-round info entries in a list that
 * starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncRoundMarkNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong id;

        [ProtoMember(2)]
        public int mark;

        [ProtoMember(3)]
        public int totalMark;

        [ProtoMember(4)]
        public List<ModeRoundInfo> listInfo = new List<ModeRoundInfo>();
    }
}
