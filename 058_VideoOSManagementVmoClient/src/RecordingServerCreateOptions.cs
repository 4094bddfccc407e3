using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Options to control creation of a new recording server.
    /// </summary>
    public class RecordingServerCreateOptions
    {
        /// <summary>
        /// The default constructor never sets defaultFailoverUdpPort, so it stays 0 until the
        /// setter is used. The setter also accepts 0.
        /// </summary>
        private string defaultStorageName;

        private string defaultStoragePath;

        private int defaultStorageRetainMinutes;

        private long defaultStorageMaxSize;

        private int defaultFailoverUdpPort;

        /// <summary>
        /// Gets or sets the name for the default storage.
        /// </summary>
        public string DefaultStorageName
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultStorageName;
            }

            [DebuggerStepThrough]
            set
            {
                // The setters use the same checks as the constructor, so an invalid value cannot
                // be stored after construction either.
                ValidateStringNotNullOrEmpty(value, "value");
                this.defaultStorageName = value;
            }
        }

        /// <summary>
        /// Gets or sets the path for the default storage.
        /// </summary>
        public string DefaultStoragePath
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultStoragePath;
            }

            [DebuggerStepThrough]
            set
            {
                ValidateStringNotNullOrEmpty(value, "value");
                this.defaultStoragePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of minutes recorded material is kept.
        /// </summary>
        public int DefaultStorageRetainMinutes
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultStorageRetainMinutes;
            }

            [DebuggerStepThrough]
            set
            {
                ValidateRetainMinutes(value, "value");
                this.defaultStorageRetainMinutes = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum size of the default storage (in MB).
        /// </summary>
        public long DefaultStorageMaxSize
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultStorageMaxSize;
            }

            [DebuggerStepThrough]
            set
            {
                ValidateMaxSize(value, "value");
                this.defaultStorageMaxSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the default failover port (0-65535).
        /// </summary>
        public int DefaultFailoverUdpPort
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultFailoverUdpPort;
            }

            [DebuggerStepThrough]
            set
            {
                ValidatePortNumber(value, "value");
                this.defaultFailoverUdpPort = value;
            }
        }

        /// <summary>
        /// This creates a create options object using all default values.
        /// </summary>
        public RecordingServerCreateOptions() : this("Local default", @"C:\MediaDatabase", (int)TimeSpan.FromDays(7).TotalMinutes, 1024000)
        {
            // No content
        }

        /// <summary>
        /// This creates a create options object using the default values for fail over port.
        /// </summary>
        /// <param name="defaultStorageName">Name of storage.</param>
        /// <param name="defaultStoragePath">Storage path.</param>
        /// <param name="defaultStorageRetainMinutes">Storage retention time in minutes.</param>
        /// <param name="defaultStorageMaxSize">Maximum storage size in MB.</param>
        /// <exception cref="ArgumentNullException">Thrown if defaultStorageName or defaultStoragePath is null.</exception>
        /// <exception cref="ArgumentException">Thrown if defaultStorageName or defaultStoragePath is an empty string.</exception>
        public RecordingServerCreateOptions(string defaultStorageName, string defaultStoragePath, int defaultStorageRetainMinutes, long defaultStorageMaxSize)
        {
            ValidateStringNotNullOrEmpty(defaultStorageName, "defaultStorageName");
            ValidateStringNotNullOrEmpty(defaultStoragePath, "defaultStoragePath");
            ValidateRetainMinutes(defaultStorageRetainMinutes, "defaultStorageRetainMinutes");
            ValidateMaxSize(defaultStorageMaxSize, "defaultStorageMaxSize");

            this.defaultStorageName = defaultStorageName;
            this.defaultStoragePath = defaultStoragePath;
            this.defaultStorageRetainMinutes = defaultStorageRetainMinutes;
            this.defaultStorageMaxSize = defaultStorageMaxSize;
        }

        private static void ValidateStringNotNullOrEmpty(string value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            // Whitespace-only strings count as empty and are refused too.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("The value cannot be an empty string.", parameterName);
            }
        }

        private static void ValidateRetainMinutes(int retainMinutes, string parameterName)
        {
            // allow 1 minute to 1000 years (365 days each)
            if (retainMinutes < 1 || retainMinutes > 60 * 24 * 365 * 1000)
            {
                throw new ArgumentOutOfRangeException(parameterName, VmoResources.VMO62004);
            }
        }

        private static void ValidateMaxSize(long maxSize, string parameterName)
        {
            // allow 1MB to 1TB
            if (maxSize < 1 || maxSize > (1024L * 1024L * 1024L) * 1024L)
            {
                throw new ArgumentOutOfRangeException(parameterName, VmoResources.VMO62005);
            }
        }

        private static void ValidatePortNumber(long value, string parameterName)
        {
            // The valid range is 0 to 65535.
            if (value < 0L || value > 65535L)
            {
                throw new ArgumentOutOfRangeException(parameterName, VmoResources.VMO60183);
            }
        }
    }
}
