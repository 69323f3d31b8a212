/*
 * Returns the current roulette points, an item list and a separate int list of point values, with
 * both lists initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenExchangeUIRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int roulettePoints;

        [ProtoMember(2)]
        public List<ItemAddInfo> itemList = new List<ItemAddInfo>();

        [ProtoMember(3)]
        public List<int> roulettePointList = new List<int>();
    }
}
