// BuglyAgent replacement: Bugly is a crash-report service and is not rebuilt; its calls do nothing and
// nothing is reported.
public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
    }

    public static void InitWithAppId(string appId)
    {
    }
}
