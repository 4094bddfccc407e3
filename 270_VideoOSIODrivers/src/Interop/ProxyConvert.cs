using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Turns the wrapper's driver proxy errors into the event arguments with which the driver proxy
    /// events report them.
    /// </summary>
    internal static class ProxyConvert
    {
        public static DriverProxyEventArgs ToDriverProxyEventArgs(this DriverProxyServerUnavailableException exception)
        {
            return new DriverProxyEventArgs(exception.DriverDllName, exception.ProxyServerName, exception.ServerName,
                exception.NativeErrorMessage, exception.Message);
        }
    }
}
