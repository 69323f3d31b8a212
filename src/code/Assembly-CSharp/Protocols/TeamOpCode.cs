/*
 * Team operations: LeaveTeam is zero, JoinTeam1 is one and JoinTeam2 is two.
 */
namespace Protocols
{
    public enum TeamOpCode
    {
        LeaveTeam,
        JoinTeam1,
        JoinTeam2
    }
}
