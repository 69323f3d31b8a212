/*
 * Holds four weights for one Id, read by protobuf-net from tags 2–5, with the Id in tag 1.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class SecretZoneDropLibProbabilityConf
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int Weight1;

		[ProtoMember(3)]
		public readonly int Weight2;

		[ProtoMember(4)]
		public readonly int Weight3;

		[ProtoMember(5)]
		public readonly int Weight4;
	}
}
