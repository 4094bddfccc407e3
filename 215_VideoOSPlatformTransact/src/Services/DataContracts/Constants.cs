using VideoOS.Platform.Transact.Services.Internal;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// The XML namespace of the data contracts, which is the Transact web service's namespace.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The service namespace that the data contracts are declared in.
        /// </summary>
        internal const string ServiceNamespace = WebServiceConstants.Namespace;
    }
}
