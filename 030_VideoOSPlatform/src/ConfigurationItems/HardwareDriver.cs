using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDriver
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDriver : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDriver' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareDriver">The parent 'HardwareDriver' item.</param>        
        public HardwareDriver(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDriver) : base(serverId, hardwareDriver)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriver' item using the provided 'serverId' item and the path
        /// to the 'HardwareDriver' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwareDriver' item's path is defined as: "HardwareDriverFolder[HardwareDriver.Id='<HardwareDriver.Id>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwareDriver' item in the configuration hierarchy.</param>
        public HardwareDriver(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriver' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwareDriver' item.</param>
        public HardwareDriver(FQID fqid) : base(fqid)
        {
        }

        #endregion

        //HardwareDriver's Properties

        #region Public properties

        /// <summary>
        /// Shared string ID.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");

        /// <summary>
        /// Group Name
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GroupName => Wrapper.GetPropertyValue("GroupName");

        /// <summary>
        /// Driver Number
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Number
        {
            get
            {
                // The server sends the number as a string.
                var str = Wrapper.GetPropertyValue("Number");
                int outValue = 0;
                // int.TryParse rejects anything outside the Int32 range and anything non-numeric.
                if (int.TryParse(str, out outValue))
                {
                    return outValue;
                }
                else
                {
                    // Missing or unparsable values read as 0, so 0 cannot be told apart from a
                    // real zero.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Use Count
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int UseCount
        {
            // Read-only; this wrapper offers no setter for the count.
            get
            {
                var str = Wrapper.GetPropertyValue("UseCount");
                int outValue = 0;
                // Same rule as Number: "12" gives 12, while "" or "abc" gives 0.
                if (int.TryParse(str, out outValue))
                {
                    return outValue;
                }
                else
                {
                    // A failed parse falls back to 0 instead of throwing.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Driver Version
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DriverVersion => Wrapper.GetPropertyValue("DriverVersion");

        /// <summary>
        /// Driver Revision
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DriverRevision => Wrapper.GetPropertyValue("DriverRevision");

        /// <summary>
        /// Driver Type Values
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> DriverTypeValues => Wrapper.GetEnumValues("DriverType");

        /// <summary>
        /// Driver Type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DriverType => Wrapper.GetPropertyValue("DriverType");
        #endregion
    }
}
