using System;
using VideoOS.Common.Discovery;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data serialization object for AutomaticScanResult
    /// </summary>
    /// <remarks>We need to keep class only because it is used in legacy interfaces.</remarks>
    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.", false)]
    public class AutomaticScanResultDto
    {
        /// <summary>
        /// Constructor is only for sonar reasons.
        /// </summary>
        public AutomaticScanResultDto()
        {
            // Sets every property to its type's default, the same values an object would already
            // have without this constructor.
            Manufacturer = null;
            IPAddress = null;
            Validated = false;
            Port = 0;
            DeviceId = 0;
            DllName = null;
            DriverNumber = 0;
            UserName = null;
            Password = null;
            Product = null;
            MacAddress = null;
            RecordingServerId = Guid.Empty;
        }

        /// <summary>
        /// Gets Manufacturer property. -
        /// </summary>
        public String Manufacturer
        {
            // Private setters with no factory shown leave these properties at their defaults
            // except when a serializer fills them.
            get;
            private set;
        }

        /// <summary>
        /// Gets IPAddress property. -
        /// </summary>
        public String IPAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Validated property. -
        /// </summary>
        public Boolean Validated
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Port property. -
        /// </summary>
        public Int32 Port
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets DeviceId property. -
        /// </summary>
        public Int32 DeviceId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets DllName property. -
        /// </summary>
        public String DllName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets DriverNumber property. -
        /// </summary>
        public Int32 DriverNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets UserName property. -
        /// </summary>
        public String UserName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Password property. -
        /// </summary>
        public String Password
        {
            // The password travels as plain text alongside the user name.
            get;
            private set;
        }

        /// <summary>
        /// Gets Product property. -
        /// </summary>
        public String Product
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets MacAddress property. -
        /// </summary>
        public String MacAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets RecordingServerId property. -
        /// </summary>
        public Guid RecordingServerId
        {
            get;
            private set;
        }

    }
}
