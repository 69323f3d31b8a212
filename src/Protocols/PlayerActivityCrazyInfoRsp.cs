/*
 * Returns a day count and a list of int records that is initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int days;

        [ProtoMember(2)]
        public List<int> records = new List<int>();
    }
}
