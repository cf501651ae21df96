/// <summary>
/// 设备信息：设备码与平台账号
/// </summary>
public class DeviceSystem
{
    public DeviceInfo deviceInfo = new DeviceInfo();

    /// <summary>
    /// 平台账号信息（GetAccountInfoCmd 获取）
    /// </summary>
    public AccountInfo accountInfo;
}
