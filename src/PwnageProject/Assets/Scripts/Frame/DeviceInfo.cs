/// <summary>
/// 设备码，登录与兑换使用
/// </summary>
public class DeviceInfo
{
    public string device;
}
