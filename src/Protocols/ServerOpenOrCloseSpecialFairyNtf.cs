/*
 * Protobuf message body giving a role id, an EVipSpecialFairy type, an isOpen flag and a DateTime
 * date.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerOpenOrCloseSpecialFairyNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;

        [ProtoMember(2)]
        public EVipSpecialFairy specialFairyType;

        [ProtoMember(3)]
        public bool isOpen;

        [ProtoMember(4)]
        public DateTime date;
    }
}
