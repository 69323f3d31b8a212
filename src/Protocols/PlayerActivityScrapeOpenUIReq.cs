/*
 * Requests scrape UI data for one activity, given by activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeOpenUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
