/*
 * Holds one discount-buy row read by protobuf-net: a goods group priced in an activity currency,
 * with separate male and female rewards.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class DiscountBuyStaticData
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ActivityId;

		[ProtoMember(3)]
		public readonly string GoodsGroupName;

		[ProtoMember(4)]
		public readonly int ExchangeCount;

		/// <summary>
		/// Wire tags, not declaration order, bind these fields.
		/// </summary>
		[ProtoMember(6)]
		public readonly int ActivityCurrencyID;

		[ProtoMember(7)]
		public readonly int NeedActivityCurrency;

		[ProtoMember(8)]
		public readonly string MaleReward;

		[ProtoMember(9)]
		public readonly string FemaleReward;
	}
}
