namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines generic information about a device setting.
    /// </summary>
    public class DeviceSettingInfo
    {
    }
}
