using System;
namespace VideoOS.LPR.Common.Config
{
    public interface ILprServerRegistryHelper
    {
        /// <summary>
        /// Identifier of this server instance.
        /// </summary>
        string ServerInstanceId { get; set; }

        /// <summary>
        /// Returns the Uri representation of the Host URI, which the service will open with.
        /// </summary>
        Uri ServerHostUri { get; }

        /// <summary>
        /// Gets or sets the endpoint that the recognition server exposes.
        /// </summary>
        /// <value>The server URI.</value>
        Uri ServerUri { get; set; }

        string Language { get; }

        string InstallDir { get; }

        /// <summary>
        /// The bool reports whether the write succeeded.
        /// </summary>
        bool SetServerUriInRegistry(Uri uri);

        void DeleteDefaultRegistryKey();

        void CleanCache();
    }
}
