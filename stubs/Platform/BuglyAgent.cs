// Stand-in for the Bugly crash-reporting plugin: no reports leave the machine; it keeps the user id it is given.
public class BuglyAgent
{
    private static string s_UserId = string.Empty;

    public static void SetUserId(string userId)
    {
        s_UserId = userId ?? string.Empty;
    }
}
