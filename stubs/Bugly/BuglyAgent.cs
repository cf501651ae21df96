// BuglyAgent replacement: Bugly is a crash-report service and is not rebuilt; the calls keep their settings
// and report nothing.
public static class BuglyAgent
{
    public static bool DebugMode { get; private set; }

    public static string AppId { get; private set; }

    public static void ConfigDebugMode(bool enable)
    {
        DebugMode = enable;
    }

    public static void InitWithAppId(string appId)
    {
        AppId = appId;
    }
}
