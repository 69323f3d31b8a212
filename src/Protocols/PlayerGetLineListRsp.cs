/*
 * Response listing GameLineInfo entries; the list starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetLineListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<GameLineInfo> listLine = new List<GameLineInfo>();
    }
}
