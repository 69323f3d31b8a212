/// <summary>
/// Quest list filters: Main, Daily, Activity; Max, with value 3, is their count.
/// </summary>
public enum EQuestFIlterType
{
    Main,
    Daily,
    Activity,
    Max
}
