using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class RecommendClothStaticData
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly int Sex;

		[ProtoMember(3)]
		public readonly string ItemList;
	}
}
