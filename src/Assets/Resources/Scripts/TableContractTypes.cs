/*
 * Protobuf contracts for several static data tables, each a set of readonly public fields with Id
 * as member 1. The member numbers fix where each field sits in .bytes data, so renumbering makes
 * existing files read wrongly. Readonly, non-array, non-generic fields are also what
 * CreateRecordObject requires when these classes are filled from text rows.
 */
using ProtoBuf;
using System;

namespace StaticData
{
    [ProtoContract]
    public class RechargeStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string ProductId;
        [ProtoMember(3)]
        public readonly string Icon;
        [ProtoMember(4)]
        public readonly int Label;
        [ProtoMember(5)]
        public readonly float RealMoneyAmount;
        [ProtoMember(6)]
        public readonly int CurrencyMAmount;
        [ProtoMember(7)]
        public readonly int FirstChargeRewardType;
        [ProtoMember(8)]
        public readonly int FirstChargeRewardAmount;
        /// <summary>
        /// When a row is built by CreateRecordObject, a null value for either of these DateTime
        /// fields becomes DateTime.MaxValue.
        /// </summary>
        [ProtoMember(9)]
        public readonly DateTime ActivityBeginTime;
        [ProtoMember(10)]
        public readonly DateTime ActivityEndTime;
        [ProtoMember(11)]
        public readonly int ActivityRewardType;
        [ProtoMember(12)]
        public readonly int ActivityRewardAmount;
    }

    [ProtoContract]
    public class SignInMoodStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
        [ProtoMember(3)]
        public readonly string Icon;
    }

    [ProtoContract]
    public class SignInMoodBuffStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly int Rate;
    }

    [ProtoContract]
    public class SocialCallRelationStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
        [ProtoMember(3)]
        public readonly int CallA;
        [ProtoMember(4)]
        public readonly int CallB;
    }

    [ProtoContract]
    public class SocialCallStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
        [ProtoMember(3)]
        public readonly int Sex;
    }
}
