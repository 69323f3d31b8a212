using Protocols;

// What the server sets for this role at login (SystemSettingNtf, see LoginLogic).
public class ServerSetting
{
    public static bool IsOpenSkinColor = false;
    public static ItemSetting ItemSetting;
    public static ChatSetting ChatSetting;
    public static CoupleSetting CoupleSetting;
    public static SceneSetting SceneSetting;
    public static WishSetting WishSetting;
    public static VipItemSetting VipItemSetting;
    public static SwitchSetting SwitchSetting;
    public static LoadADSetting LoadADSetting;
}
