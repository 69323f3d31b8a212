/// <summary>
/// Roulette reward kinds; RltDrawView marks every loot slot as Normal.
/// </summary>
public enum ERltRewardType
{
    Normal,
    Special,
    Vip1,
    Vip3
}
