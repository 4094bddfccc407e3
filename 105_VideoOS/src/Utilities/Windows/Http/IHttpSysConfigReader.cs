using System;
using System.Collections.Generic;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Interface for reading httpsys configuration
    /// </summary>
    public interface IHttpSysConfigReader : IDisposable
    {
        /// <summary>
        /// Returns a collection of ssl configurations
        /// </summary>
        IEnumerable<ISslConfiguration> ReadSslConfigurations();

        /// <summary>
        /// Returns a collection of the url reservations of the application
        /// </summary>
        IEnumerable<IUrlReservationInfoCollection> ReadUrlReservationInfo();
    }
}
