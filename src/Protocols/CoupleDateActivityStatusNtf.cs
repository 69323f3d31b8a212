/*
 * Notification giving an EDateStatus with begin and end DateTimes, a word string and an int
 * selected clothes id, as fields 1 to 5.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CoupleDateActivityStatusNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EDateStatus status;

        [ProtoMember(2)]
        public DateTime beginTime;

        [ProtoMember(3)]
        public DateTime endTime;

        [ProtoMember(4)]
        public string word;

        [ProtoMember(5)]
        public int selectClothesId;
    }
}
