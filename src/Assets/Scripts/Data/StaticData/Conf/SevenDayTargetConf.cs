/*
 * Protobuf row for one target of an activity. It holds a title and a description, a reward item
 * string for each sex, and a reward resource string, all readonly after load.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class SevenDayTargetConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ActivityId;

		[ProtoMember(3)]
		public readonly string TargetTitle;

		[ProtoMember(4)]
		public readonly string TargetDescription;

		[ProtoMember(5)]
		public readonly string MaleRewardItem;

		[ProtoMember(6)]
		public readonly string FemaleRewardItem;

		[ProtoMember(7)]
		public readonly string RewardResource;
	}
}
