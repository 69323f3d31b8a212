/*
 * Protobuf row for an online gift: a reward quality and three male/female pairs of
 * demonstrate-library strings. The pairs are numbered 1 to 3 and are carried as protobuf members 3
 * through 8, male before female.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class TotalOnlineGiftConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int RewardQuality;

		[ProtoMember(3)]
		public readonly string DemonstrateLibraryMale1;

		[ProtoMember(4)]
		public readonly string DemonstrateLibraryFemale1;

		[ProtoMember(5)]
		public readonly string DemonstrateLibraryMale2;

		[ProtoMember(6)]
		public readonly string DemonstrateLibraryFemale2;

		[ProtoMember(7)]
		public readonly string DemonstrateLibraryMale3;

		[ProtoMember(8)]
		public readonly string DemonstrateLibraryFemale3;
	}
}
