#region Using Directives

using VideoOS.Common.Integration.Configuration;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Container for the data of a hardware update.
    /// </summary>
    public class HardwareUpdateInfo
    {
        /// <summary>
        /// Hardware Id.
        /// </summary>
        public System.Guid HardwareId { get; private set; }

        /// <summary>
        /// Private copy of the configuration dataset for this hardware update; HardwareRow must
        /// belong to this dataset, not to the master one.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet ConfigurationDataSetCopy { get; set; }

        /// <summary>
        /// Hardware to be updated in the database. Attached to the
        /// ConfigurationDataSetCopy field dataset.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet.HardwareRow HardwareRow { get; set; }

        /// <summary>
        /// Defines the HardwareDefinition xml data
        /// </summary>
        public string HardwareDefinitionXml { get; set; }
        
        /// <summary>
        /// Initialization.
        /// </summary>
        /// <param name="hardwareId">Hardware identifier</param>
        public HardwareUpdateInfo(System.Guid hardwareId)
        {
            // Only the id is fixed at construction; the dataset copy, row and definition xml are
            // filled in later by the caller and stay null until then.
            HardwareId = hardwareId;
        }

    }
}
