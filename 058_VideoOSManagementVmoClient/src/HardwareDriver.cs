using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// HardwareDriver relates to the CameraDevice driver, this is the object to contain it
    /// </summary>
    [EntityName("HardwareDriver")]
    public class HardwareDriver
    {
        /// <summary>
        /// Wraps the property collection it is given. Values are read from it on every access, not
        /// copied.
        /// </summary>
        internal HardwareDriver(VmoPropertyCollection objectProperties)
        {
            ObjectProperties = objectProperties;
        }

        #region Internal properties

        internal VmoPropertyCollection ObjectProperties { get; private set; }

        #endregion

        #region Corresponds to WebService objectProperties

        /// <summary>
        /// The number of the hardware driver (unique within the server)
        /// </summary>
        public int DriverNumber
        {
            get
            {
                // Read from the "Number" key rather than "DriverNumber".
                return ObjectProperties.GetPropertyValue<int>("Number");
            }
        }

        /// <summary>
        /// The name of the hardware driver
        /// </summary>
        public string Name
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>("Name");
            }
        }

        /// <summary>
        /// The name of the hardware driver group
        /// </summary>
        public string GroupName
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>("GroupName");
            }
        }

        /// <summary>
        /// The number of hardwares using this driver
        /// </summary>
        public int UseCount
        {
            get
            {
                return ObjectProperties.GetPropertyValue<int>("UseCount");
            }
        }

        /// <summary>
        /// The unique id of the driver
        /// </summary>
        internal System.Guid Id
        {
            get
            {
                // Internal only. Hardware finds its driver through HardwareDriverId instead.
                return ObjectProperties.GetPropertyValue<System.Guid>("Id");
            }
        }

        /// <summary>
        /// Driver version
        /// </summary>
        public string DriverVersion
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>("DriverVersion");
            }
        }

        /// <summary>
        /// Driver Type
        /// </summary>
        public DriverType DriverType
        {
            get
            {
                return ObjectProperties.GetPropertyValue<DriverType>("DriverType");
            }
        }

        /// <summary>
        /// Driver revision
        /// </summary>
        public string Revision
        {
            get
            {
                // Read from the "DriverRevision" key.
                return ObjectProperties.GetPropertyValue<string>("DriverRevision");
            }
        }

        #endregion
    }
}
