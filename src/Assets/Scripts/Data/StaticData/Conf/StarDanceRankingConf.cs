/*
 * Maps a Rank value to male, female and resource reward strings, read by protobuf-net.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class StarDanceRankingConf
	{
		[ProtoMember(1)]
		public readonly int Rank;

		[ProtoMember(2)]
		public readonly string MaleReward;

		[ProtoMember(3)]
		public readonly string FemaleReward;

		[ProtoMember(4)]
		public readonly string ResourceReward;
	}
}
