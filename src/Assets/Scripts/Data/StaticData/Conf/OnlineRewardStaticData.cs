/*
 * Protobuf row carrying only an id field.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class OnlineRewardStaticData
	{
		[ProtoMember(1)]
		public readonly int Id;
	}
}
