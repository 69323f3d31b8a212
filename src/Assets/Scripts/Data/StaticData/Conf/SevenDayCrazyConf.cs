/*
 * Protobuf row linking a day number to a goods id.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class SevenDayCrazyConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int Day;

		[ProtoMember(3)]
		public readonly int GoodsId;
	}
}
