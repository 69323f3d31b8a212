/*
 * Returns an ErrorID, a drawType, int card indexes and SecretZoneCard entries; cardIndexList holds
 * ints even though the request sends its index as a ushort.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneDrawRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public List<int> cardIndexList = new List<int>();

        [ProtoMember(3)]
        public int drawType;

        [ProtoMember(4)]
        public List<SecretZoneCard> cards = new List<SecretZoneCard>();
    }
}
