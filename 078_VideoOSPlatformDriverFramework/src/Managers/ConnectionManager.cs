using System;
using System.Collections.Generic;
using System.Security;
using VideoOS.Platform.DriverFramework.Data.Settings;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class ConnectionManager
    {
        public ConnectionManager(Container container)
        {
            Container = container;
        }

        /// <summary>
        ///     A reference to the container (and available properties defined
        ///     by the usual constructor arguments for a driver)
        /// </summary>
        public Container Container { get; private set; }

        /// <summary>
        ///     Closes any connections. It should not fail so allow for this. Used
        ///     when a connection is lost and reestablished.
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Indicates whether the connection to the hardware is established.
        /// </summary>
        public virtual bool IsConnected { get; }

        /// <summary>
        /// Called when a connection is established. This should also ensured that the connection is still valid
        /// if it has already been established.
        /// </summary>
        /// <param name="uri">The URI for the connection.</param>
        /// <param name="userName">User name to use for the connection.</param>
        /// <param name="password">Password to use for the connection.</param>
        /// <param name="hardwareSettings">Hardware settings that apply to the driver as a whole.</param>
        public virtual void Connect(Uri uri, string userName, SecureString password, ICollection<HardwareSetting> hardwareSettings)
        {

        }
    }
}
