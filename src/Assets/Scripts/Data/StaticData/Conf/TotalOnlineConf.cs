/*
 * Protobuf row for an activity's total-online step: a total online time, a reward string for each
 * sex, and a reward resource string.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class TotalOnlineConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ActivityId;

		[ProtoMember(3)]
		public readonly int TotalOnlineTime;

		[ProtoMember(4)]
		public readonly string MaleRewardItem;

		[ProtoMember(5)]
		public readonly string FemaleRewardItem;

		[ProtoMember(6)]
		public readonly string RewardResource;
	}
}
