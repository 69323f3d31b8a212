
///第三方平台需要特殊处理的平台功能集合
public class ThirdPlatformFlag
{
    /// <summary>
    /// Public static and mutable: one process-wide value that any caller can read or reassign.
    /// </summary>
    public static string s_sZalmeviaUserBindState = "nobind";       //Zalmevia平台用户的绑定状态（状态机）
}
