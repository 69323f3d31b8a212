/*
 * Protobuf row: an id, a sex, and an item list string; unlike the other rows, its fields are
 * writable.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class RecommendClothStaticData
	{
		[ProtoMember(1)]
		public int Id;

		[ProtoMember(2)]
		public int Sex;

		[ProtoMember(3)]
		public string ItemList;
	}
}
