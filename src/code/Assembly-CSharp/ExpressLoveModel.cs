/// <summary>
/// Value struct carrying the receiver and sender ids and names, the apply message and a received
/// flag.
/// </summary>
public struct ExpressLoveModel
{
    public ulong ToId;
    public string ToName;
    public ulong FromId;
    public string FromName;
    public string ApplyMsg;
    public bool IsReceive;
}
