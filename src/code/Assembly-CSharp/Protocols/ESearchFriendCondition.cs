/*
 * Friend search conditions: None is zero, Name is one and MoMoId is two.
 */
namespace Protocols
{
    public enum ESearchFriendCondition
    {
        None,
        Name,
        MoMoId
    }
}
