/// <summary>
/// Server states: Free is 101, Busy is 102 and Full is 103, while Close is set to one.
/// </summary>
public enum ServerState
{
    ServerState_Free = 101,
    ServerState_Busy,
    ServerState_Full,
    ServerState_Close = 1
}
