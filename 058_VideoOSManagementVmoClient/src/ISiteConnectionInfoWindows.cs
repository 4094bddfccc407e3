using System.Net;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Site connection info used when connecting with Windows credentials.
    /// </summary>
    public interface ISiteConnectionInfoWindows : ISiteConnectionInfoBase
    {
        /// <summary>
        /// Windows credentials
        /// </summary>
        ICredentials Credentials { get; }
        /// <summary>
        /// If true, then legacy (non-OAuth) login will be used. This is only applicable for "network" login.
        /// </summary>
        bool ForceLegacy { get; }
    }
}
