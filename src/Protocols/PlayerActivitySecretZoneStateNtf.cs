/*
 * Carries the zone item id, the reset cost as a money type and count, and the card list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int SecretZoneItemId;

        [ProtoMember(2)]
        public int ResetMoneyType;

        [ProtoMember(3)]
        public int ResetMoneyCount;

        [ProtoMember(4)]
        public List<SecretZoneCard> cards = new List<SecretZoneCard>();
    }
}
