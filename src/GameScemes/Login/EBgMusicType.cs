/// <summary>
/// Background music choices, from World to BeforeNoviceTeach.
/// </summary>
public enum EBgMusicType
{
    World,
    Match,
    Audition,
    Wedding,
    BeforeNoviceTeach
}
