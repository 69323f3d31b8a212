/*
 * Holds one daily-recharge row deserialized by protobuf-net, keyed by Id and tied to an ActivityId
 * and a GradeId.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class DayRechargeConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ActivityId;

		[ProtoMember(3)]
		public readonly int GradeId;

		/// <summary>
		/// Kept as an unparsed string, as is EndTime.
		/// </summary>
		[ProtoMember(4)]
		public readonly string BeginTime;

		[ProtoMember(5)]
		public readonly string EndTime;

		[ProtoMember(6)]
		public readonly int TotalRecharge;

		[ProtoMember(7)]
		public readonly string MaleRewardItem;

		[ProtoMember(8)]
		public readonly string FemaleRewardItem;

		[ProtoMember(9)]
		public readonly string RewardResource;
	}
}
