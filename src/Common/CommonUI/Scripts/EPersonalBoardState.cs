/// <summary>
/// Names the four panes a personal board can show: personal, couple, photo wall and Momo info.
/// </summary>
public enum EPersonalBoardState
{
    PersonalInfo,
    CoupleInfo,
    PhotoWallInfo,
    MomoInfo
}
