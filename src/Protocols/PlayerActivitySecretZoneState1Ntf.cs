/*
 * Companion to PlayerActivitySecretZoneStateNtf that carries a reset time, a reward preview list
 * and draw records reusing RouletteDrawRecord.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneState1Ntf : ProtoBody
    {
        [ProtoMember(1)]
        public DateTime resetTime;

        [ProtoMember(2)]
        public List<SecretZoneReward> rewardsPreview = new List<SecretZoneReward>();

        [ProtoMember(3)]
        public List<RouletteDrawRecord> drawRecords = new List<RouletteDrawRecord>();
    }
}
