using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class SevenDayCrazyConf
	{
		[ProtoMember(1)]
		public readonly int Id;
	}
}
