/// <summary>
/// Two groups an activity can belong to: Limit and Daily.
/// </summary>
public enum ActivityGroupType
{
    Limit,
    Daily
}
