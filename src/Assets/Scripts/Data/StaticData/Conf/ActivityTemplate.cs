/*
 * Protobuf row pairing an id with an integer activity-center flag.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class ActivityTemplate
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int IsActivityCenter;
	}
}
