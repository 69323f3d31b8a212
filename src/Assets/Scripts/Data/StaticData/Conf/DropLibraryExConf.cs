/*
 * Describes one weighted item entry of a drop library for protobuf-net, and declares
 * SecretZoneDropConf as a subtype.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	[ProtoInclude(100, typeof(SecretZoneDropConf))]
	public class ItemDropLibraryExConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int LibraryId;

		[ProtoMember(3)]
		public readonly int ItemId;

		[ProtoMember(4)]
		public readonly string Name;

		[ProtoMember(5)]
		public readonly int Sex;

		[ProtoMember(6)]
		public readonly int Count;

		[ProtoMember(7)]
		public readonly int Duration;

		[ProtoMember(8)]
		public readonly int Weight;

		[ProtoMember(9)]
		public readonly int PremiseTimes;

		[ProtoMember(10)]
		public readonly int Notice;
	}
}
