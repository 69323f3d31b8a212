/*
 * Protobuf row for couple-date clothes: an id, a show name, and a reward item string for each sex.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class ActivityCoupleDateClothesConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly string ShowName;

		[ProtoMember(3)]
		public readonly string MaleRewardItem;

		[ProtoMember(4)]
		public readonly string FemaleRewardItem;
	}
}
