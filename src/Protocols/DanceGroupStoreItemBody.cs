/*
 * Store entry: an item template id, a short required group level, three int and short pairs for
 * resource requirements, and a byte DiscountRatio, which is limited to 0 to 255.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupStoreItemBody
    {
        [ProtoMember(1)]
        public int GameItemTemplateId;
        [ProtoMember(2)]
        public short RequiredGroupLevel;
        /// <summary>
        /// Each pair is a KeyValuePair of int and short, so its value tops out at 32767.
        /// </summary>
        [ProtoMember(3)]
        public KeyValuePair<int, short> RequiredResourceLevel1;
        [ProtoMember(4)]
        public KeyValuePair<int, short> RequiredResourceLevel2;
        [ProtoMember(5)]
        public KeyValuePair<int, short> RequiredResourceLevel3;
        [ProtoMember(6)]
        public byte DiscountRatio;
    }
}
