/*
 * Couple entry: a ulong id, one Elem each for the male and female side, a DateTime and a long
 * value, fields 1 to 5.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CoupleElem
    {
        [ProtoMember(1)]
        public ulong id;

        [ProtoMember(2)]
        public Elem elemMale;

        [ProtoMember(3)]
        public Elem elemFemale;

        [ProtoMember(4)]
        public DateTime time;

        [ProtoMember(5)]
        public long value;
    }
}
