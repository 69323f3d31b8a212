/*
 * Protobuf row for one item exchange in an activity. It gives the amount of activity currency
 * needed, that currency's id, an exchange count, and a reward string for each sex.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class ItemExchangeStaticData
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ActivityId;

		[ProtoMember(3)]
		public readonly int NeedActivityCurrency;

		[ProtoMember(4)]
		public readonly int ActivityCurrencyID;

		[ProtoMember(5)]
		public readonly int ExchangeCount;

		[ProtoMember(6)]
		public readonly string MaleReward;

		[ProtoMember(7)]
		public readonly string FemaleReward;
	}
}
