/*
 * A time-or-count value together with its price and a wish star number.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TimeOrCountData
    {
        [ProtoMember(1)]
        public int timeOrCount;
        [ProtoMember(2)]
        public int price;
        [ProtoMember(3)]
        public int wishStar;
    }
}
