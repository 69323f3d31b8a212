/*
 * Protobuf row holding a begin time and an end time as strings, plus an experience bonus buff id.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class DoubleWeekendStaticData
	{
		[ProtoMember(1)]
		public readonly int Id;

		[ProtoMember(2)]
		public readonly string BeginTime;

		[ProtoMember(3)]
		public readonly string EndTime;

		[ProtoMember(4)]
		public readonly int ExpBonusBuffId;
	}
}
