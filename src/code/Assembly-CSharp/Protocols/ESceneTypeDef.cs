/*
 * Scene kinds, numbered from None at zero to GroupWarLobby at six in declared order.
 */
namespace Protocols
{
    public enum ESceneTypeDef
    {
        None,
        DanceLobby,
        DanceScene,
        WeddingLobby,
        WeddingScene,
        GroupWarDance,
        GroupWarLobby
    }
}
