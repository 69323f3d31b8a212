/*
 * Reasons for leaving a scene, numbered in sequence from None at zero to PlayerLeaveGroupWarStage
 * at seven.
 */
namespace Protocols
{
    public enum ELeaveSceneTypeDef
    {
        None,
        Normal,
        Invited,
        Kicked,
        JoinOtherScene,
        LogOut,
        GroupWarChanllengeComplate,
        PlayerLeaveGroupWarStage
    }
}
