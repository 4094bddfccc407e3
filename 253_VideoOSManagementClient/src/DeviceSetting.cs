namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines a device setting.
    /// </summary>
    public class DeviceSetting
    {
    }
}
