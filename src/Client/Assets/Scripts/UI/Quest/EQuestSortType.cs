/// <summary>
/// Quest sort kinds, numbered 0 to 5 in declared order, with MainLine first.
/// </summary>
public enum EQuestSortType
{
    MainLine,
    BranchLine,
    Daily,
    Guild,
    Actividy,
    NewPlayer
}
