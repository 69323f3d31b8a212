/*
 * Holds one daily-activity row that protobuf-net fills; tags 1–4 bind the readonly fields to the
 * data.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class DailyActivityConf
	{
		[ProtoMember(1)]
		public readonly int TargetId;

		[ProtoMember(2)]
		public readonly string TargetName;

		[ProtoMember(3)]
		public readonly int ActivityPoints;

		[ProtoMember(4)]
		public readonly int TargetMaxCompletedTimes;
	}
}
