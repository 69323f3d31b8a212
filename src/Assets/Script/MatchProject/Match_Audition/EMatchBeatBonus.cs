/// <summary>
/// Perfect-bonus level; AuditionMatchSound plays clip (level − 1), None plays nothing.
/// </summary>
public enum EMatchBeatBonus
{
    None,
    Lv1,
    Lv2,
    Lv3,
    Lv4,
    Lv5
}
