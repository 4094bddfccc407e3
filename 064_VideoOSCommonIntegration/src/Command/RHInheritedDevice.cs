using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Describes a device being changed as a part of ReplaceHardwareCommand
    /// </summary>
    [Serializable]
    [DataContract]
    public class RHInheritedDevice
    {
	    #region Fields, properties

	    /// <summary>
        /// HWID path of new device - can be used if it was not possible to find device based on its name
        /// </summary>
        [DataMember]
        public string NewDeviceHwidText { get; private set; }

        /// <summary>
        /// Name of device in new hardware
        /// </summary>
        [DataMember]
        public string NewDeviceName { get; private set; }

        /// <summary>
        /// Audit string of NewDeviceName
        /// </summary>
        [DataMember]
        public string NewAuditDeviceName { get; private set; }

        /// <summary>
        /// New device configuration as xml - ready to be consumed by /API/IConfigurationService2 
        /// </summary>
        [DataMember]
        public string NewSettingsXml { get; private set; }

        /// <summary>
        /// Xml stream of new presets - ready for calling IConfigurationService2.SetPreset(xml)
        /// </summary>
        [DataMember]
        public string NewPresetsXml { get; private set; }

        /// <summary>
        /// Id of device before change
        /// </summary>
        [DataMember]
        public Guid OldDeviceID { get; private set; }

        /// <summary>
        /// If true internal device presets should be transferred to new device
        /// </summary>
        [DataMember]
        public bool TransferDeviceInternalPresets { get; private set; }

	    #endregion Fields, properties

		#region Constructor

		/// <summary>
        /// Initializes an instance of <see cref="RHInheritedDevice" />.
        /// </summary>
        /// <param name="newDeviceHwidText"><see cref="NewDeviceHwidText" /></param>
        /// <param name="newDeviceName"><see cref="NewDeviceName" /></param>
        /// <param name="newAuditDeviceName"><see cref="NewAuditDeviceName" /></param>
        /// <param name="newSettingsXml"><see cref="NewSettingsXml" /></param>
        /// <param name="newPresetsXml"><see cref="NewPresetsXml" /></param>
        /// <param name="oldDeviceID"><see cref="OldDeviceID" /></param>
        /// <param name="transferDevicePresets"><see cref="TransferDeviceInternalPresets" /></param>
        public RHInheritedDevice(
                                    string newDeviceHwidText,
                                    string newDeviceName,
                                    string newAuditDeviceName,
                                    string newSettingsXml,
                                    string newPresetsXml,
                                    Guid oldDeviceID,
                                    bool transferDevicePresets)
        {
            // Values are kept as given with no null substitution; NewDeviceHwidText can be null
            // when the device is matched by name.
            this.NewDeviceHwidText = newDeviceHwidText;
            this.NewDeviceName = newDeviceName;
            this.NewAuditDeviceName = newAuditDeviceName;
            this.NewSettingsXml = newSettingsXml;
            this.NewPresetsXml = newPresetsXml;
            // OldDeviceID ties this entry to the device on the existing hardware that is being
            // inherited.
            this.OldDeviceID = oldDeviceID;
            // The constructor parameter is named transferDevicePresets but sets
            // TransferDeviceInternalPresets; both refer to the same flag.
            this.TransferDeviceInternalPresets = transferDevicePresets;
        }



        #endregion Constructor
    }
}
