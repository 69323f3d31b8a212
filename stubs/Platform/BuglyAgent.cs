// Stand-in for the Bugly crash-reporting plugin: no reports leave the machine.
public class BuglyAgent
{
    public static void SetUserId(string userId)
    {
    }
}
