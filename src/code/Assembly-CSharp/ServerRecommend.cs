/// <summary>
/// Server recommendation tags starting at one: Commend, then Hot, then Normal at three.
/// </summary>
public enum ServerRecommend
{
    Commend = 1,
    Hot,
    Normal
}
