/// <summary>
/// Music filter areas, from all music through the western area.
/// </summary>
public enum EFilterMusicType
{
    AllArea,
    CollectArea,
    SpecialArea,
    ChinaLandArea,
    JASKArea,
    WesternArea
}
