/// <summary>
/// Photo kinds: face, three photo walls, screenshot and profile.
/// </summary>
public enum EPhotoType
{
    Face,
    PersonalPhotoWall,
    GuildPhotoWall,
    CouplePhotoWall,
    ScreenShot,
    MMProfile
}
