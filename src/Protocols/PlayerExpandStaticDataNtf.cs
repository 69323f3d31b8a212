/*
 * Notification with a list of strings and a raw byte array; data is null when it is not sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerExpandStaticDataNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<string> listType = new List<string>();
        [ProtoMember(2)]
        public byte[] data;
    }
}
