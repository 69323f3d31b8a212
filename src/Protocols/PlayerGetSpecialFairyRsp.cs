/*
 * Response mapping EVipSpecialFairy values to DateTime values; the dictionary starts out empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetSpecialFairyRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<EVipSpecialFairy, DateTime> dict = new Dictionary<EVipSpecialFairy, DateTime>();
    }
}
