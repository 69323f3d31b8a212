/// <summary>
/// Kinds of quick buy; the seven-day carnival passes SevenDayCrazy.
/// </summary>
public enum EQuickBuyType
{
    QuickBuy,
    SevenDayCrazy
}
