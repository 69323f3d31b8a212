/*
 * Holds one roulette-exchange entry for protobuf-net: an item with sex, count and duration, priced
 * in RoulettePoints.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class RouletteExchangeConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int ItemId;

		[ProtoMember(3)]
		public readonly string Name;

		[ProtoMember(4)]
		public readonly int Sex;

		[ProtoMember(5)]
		public readonly int Count;

		[ProtoMember(6)]
		public readonly int Duration;

		[ProtoMember(7)]
		public readonly int RoulettePoints;
	}
}
