/*
 * Returns the activity id and an int-keyed map of ScrapePageData; the key is the same int type as
 * pageIndex in action messages.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeOpenUIRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public Dictionary<int, ScrapePageData> scrapeData = new Dictionary<int, ScrapePageData>();
    }
}
