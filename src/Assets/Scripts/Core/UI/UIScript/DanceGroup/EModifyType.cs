/// <summary>
/// Which dance group text an edit changes: summary or announcement.
/// </summary>
public enum EModifyType
{
    DGModifySummary,
    DGModifyAnnouncement
}
