/*
 * Byte-sized seven-day target kinds, numbered from RoleLevel at one to Roulette at five.
 */
namespace Protocols
{
    public enum SEVEN_DAY_TARGET_TYPE : byte
    {
        RoleLevel = 1,
        DanceGrade,
        FriendsNum,
        JoinDancegroup,
        Roulette
    }
}
