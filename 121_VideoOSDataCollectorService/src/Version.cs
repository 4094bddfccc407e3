using VideoOS.Configuration;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// The service's version, as the startup log shows it.
    /// </summary>
    internal static class Version
    {
        internal static string Number
        {
            get { return ProductInfo.GetVersionDisplayString(); }
        }
    }
}
