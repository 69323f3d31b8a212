/*
 * Protobuf row describing one activity: its id, type and group numbers, its name, description and
 * category, and begin and end times kept as strings. The fields are readonly to the rest of the
 * code.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class ActivityStaticData
	{
		[ProtoMember(1)]
		public readonly int ActivityId;

		[ProtoMember(2)]
		public readonly int ActivityType;

		[ProtoMember(3)]
		public readonly int GroupType;

		[ProtoMember(4)]
		public readonly string ActivityName;

		[ProtoMember(5)]
		public readonly string Description;

		[ProtoMember(6)]
		public readonly string Category;

		[ProtoMember(7)]
		public readonly string BeginTime;

		[ProtoMember(8)]
		public readonly string EndTime;
	}
}
