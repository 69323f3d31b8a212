// The role's data that PCommonLogic.SendUserInfoMessage hands to the platform SDK.
public class PUserInfo
{
}
