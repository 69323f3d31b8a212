// The messages that PCommonLogic.SendPlatformMessage sends to the platform SDK (SDKManager.SendUnityMessage).
public enum PEventMessage
{
    Login,
    Payment,
    UserCenter,
    BindAccount,
    SwitchAccount,
    InviteFriend,
    EnterWorld,
    ExitWorld,
    ContactUs,
    Match,
    Announcement,
    IntegralWall,
    AntiAddiction,
    VIP,
    UploadPhotoNotice,
    Share
}
