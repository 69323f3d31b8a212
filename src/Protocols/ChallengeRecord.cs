/*
 * Records one challenge between two ChallengerInfo entries, attacker and defender, along with its
 * DateTime, a stage name and an int winOrLose value, as fields 1 to 5.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChallengeRecord
    {
        [ProtoMember(1)]
        public ChallengerInfo attacker;
        [ProtoMember(2)]
        public ChallengerInfo defender;
        [ProtoMember(3)]
        public DateTime challengeTime;
        [ProtoMember(4)]
        public string stageName;
        [ProtoMember(5)]
        public int winOrLose;
    }
}
