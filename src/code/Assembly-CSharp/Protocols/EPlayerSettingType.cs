/*
 * Player setting kinds, numbered from None at zero to ClothSpecialEffects at seven in declared
 * order.
 */
namespace Protocols
{
    public enum EPlayerSettingType
    {
        None,
        BackgroundMusic,
        GameSound,
        StrangerInvite,
        ApplyForCouple,
        DancePerspective,
        CloseScene,
        ClothSpecialEffects
    }
}
