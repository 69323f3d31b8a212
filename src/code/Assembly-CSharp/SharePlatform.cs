/// <summary>
/// Share platforms, numbered zero to two in declared order.
/// </summary>
public enum SharePlatform
{
    QQ,
    MOMO,
    WeChat
}
