/// <summary>
/// Kinds of level-up description entries. The number in each LevelDesc entry is cast to one of
/// these.
/// </summary>
public enum EUpgradeDescType
{
    Couple,
    Quest,
    Guild,
    Vip,
    MallDiscount,
    MallRecommand,
    Friend,
    Roulette,
    SecretZone,
    FirstRecharge,
    Activity,
    GuildActivity,
    Intimacy
}
