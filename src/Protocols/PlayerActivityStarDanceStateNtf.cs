/*
 * Star dance snapshot: begin and end times, current and maximum star light, current gravitation,
 * the star light empty time and the bottle list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DateTime beginTime;

        [ProtoMember(2)]
        public DateTime endTime;

        /// <summary>
        /// curStarLight and maxStarLight are independent ints, and nothing in the contract clamps
        /// one to the other.
        /// </summary>
        [ProtoMember(3)]
        public int curStarLight;

        [ProtoMember(4)]
        public int maxStarLight;

        [ProtoMember(5)]
        public int curGravitation;

        [ProtoMember(6)]
        public DateTime starLightEmptyTime;

        [ProtoMember(7)]
        public List<StarLightBottleInfo> bottles = new List<StarLightBottleInfo>();
    }
}
