using System;
using System.Linq;
using System.Security;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;

namespace VideoOS.Platform.DriverFramework
{
    /// <summary>
    /// Base class for a DriverDefinition
    /// </summary>
    public abstract class DriverDefinition
    {
        /// <summary>
        /// The information about the driver
        /// </summary>
        public DriverInfo DriverInfo { get; private set; }

        /// <summary/>
        protected DriverDefinition()
        {
            // Called from the base constructor, so the override runs before any field initialisers
            // or constructor body of the derived class have set their own state.
            DriverInfo = CreateDriverInfo();
        }

        /// <summary/>
        protected abstract Container CreateContainer(Uri uri, string userName, SecureString password, System.Collections.Generic.ICollection<HardwareSetting> hardwareSettings);

        /// <summary/>
        protected abstract DriverInfo CreateDriverInfo();

        /// <summary/>
        internal Container Connect(Uri uri, string userName, SecureString password,
            System.Collections.Generic.ICollection<HardwareSetting> hardwareSettings)
        {
            // The container is built before any connection attempt; if Connect below throws, the
            // container is not returned to the caller.
            var container = CreateContainer(uri, userName, password, hardwareSettings);

            // Make sure that we keep track of settings before anything is connected
            container.SettingsManager.UpdateSettings(hardwareSettings.Cast<ISetting>().ToArray(), false);

            // Runs after settings are recorded, so the connection manager can read the hardware
            // settings from the settings manager while connecting.
            container.ConnectionManager.Connect(uri, userName, password, hardwareSettings);
            return container;
        }
    }
}
