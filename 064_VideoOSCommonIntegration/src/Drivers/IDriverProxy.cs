namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// A driver whose devices live in a driver proxy process.
    /// </summary>
    public interface IDriverProxy
    {
        /// <summary>Releases the driver's device instance in the proxy.</summary>
        void RemoveDeviceInstance();
    }

    /// <summary>
    /// The name of the driver proxy instance that a driver actually uses.
    /// </summary>
    public interface IDriverProxyInfo
    {
        string ActualProxyName { get; }
    }
}
