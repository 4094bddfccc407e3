using System;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Interface defining methods to build default feature address / feature base addresses for given feature types.
    /// </summary>
    public interface IFeatureAddressBuilder
    {
        /// <summary>
        /// Method returning protocol scheme for given feature type.
        /// </summary>
        /// <returns>Protocol scheme for given feature type.</returns>
        string GetFeatureScheme();

        /// <summary>
        /// Method building default feature address / feature base address for given feature type.
        /// It uses hostname of <see cref="F:System.Environment.MachineName" />.
        /// </summary>
        /// <param name="port">Feature port.</param>
        /// <param name="relativePath">Feature address / feature base address relative path.</param>
        /// <returns>Feature address / feature base address for given feature type.</returns>
        Uri BuildFeatureAddress(int port, string relativePath = "");

        /// <summary>
        /// Method building default feature address / feature base address for given host name and a feature type.
        /// </summary>
        /// <param name="hostName">Host name to use for the feature address. 
        /// It can be obtained via Item.ServerId.Uri.</param>
        /// <param name="port">Feature port.</param>
        /// <param name="relativePath">Feature address / feature base address relative path.</param>
        /// <returns>Feature address / feature base address for given host name and feature type.</returns>
        Uri BuildFeatureAddress(string hostName, int port, string relativePath = "");

        /// <summary>
        /// Method building default feature address / feature base address for given scheme, host name and a feature type.
        /// </summary>
        /// <param name="scheme">Protocol scheme for given feature type.</param>
        /// <param name="hostName">Host name to use for the feature address. 
        /// It can be obtained via Item.ServerId.Uri.</param>
        /// <param name="port">Feature port.</param>
        /// <param name="relativePath">Feature address / feature base address relative path.</param>
        /// <returns>Feature address / feature base address for given host name and feature type.</returns>
        Uri BuildFeatureAddress(string scheme, string hostName, int port, string relativePath = "");

    }
}
