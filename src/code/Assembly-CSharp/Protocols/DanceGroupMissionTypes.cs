/*
 * Dance group mission kinds stored as short, numbered from None at zero to MemberDanceCount at six
 * in declaration order.
 */
namespace Protocols
{
    public enum DanceGroupMissionTypes : short
    {
        None,
        DanceGroupQuest,
        DanceGroupDoodle,
        DanceGroupWeeklyHonour,
        DanceGroupWeeklyBoom,
        DanceGroupWeeklyContribution,
        MemberDanceCount
    }
}
