/*
 * Returns an item list, a separate int starLightList and starLightEmptyTime, the same timestamp
 * field that the star dance state notification carries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceOpenExchangeUIRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<ItemAddInfo> itemList = new List<ItemAddInfo>();

        [ProtoMember(2)]
        public List<int> starLightList = new List<int>();

        [ProtoMember(3)]
        public DateTime starLightEmptyTime;
    }
}
