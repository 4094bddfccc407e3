using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response of <see cref="ReplaceHardwareCommand"/>.
	/// </summary>
    [Serializable]
    [DataContract]
    public sealed class ReplaceHardwareResponse : CommonResponseBase
    {
	    #region Fields, properties

	    /// <summary>
        /// Hold the status of the Replace Hardware
        /// </summary>
        [DataMember]
        public string Status { get; private set; }


        /// <summary>
        /// Inherited devices that where not deleted
        /// </summary>
        [DataMember]
        public string[] InheritedDevices { get; private set; }

        /// <summary>
        /// Devices that were added during replace hardware action
        /// </summary>
        [DataMember]
        public string[] AddedDevices { get; private set; }

        /// <summary>
        /// Device ids of devices that were added during replace hardware action
        /// </summary>
        [DataMember]
        public string[] AddedDeviceIds { get; private set; }

        /// <summary>
        /// Devices that were deleted during replace hardware action
        /// </summary>
        [DataMember]
        public string[] RemovedDevices { get; private set; }

        /// <summary>
        /// Inherited hardware setting values 
        /// </summary>
        [DataMember]
        public RHSettingValue[] InheritedHardwareSettingValues { get; private set; }

        /// <summary>
        /// Default hardware setting values 
        /// </summary>
        [DataMember]
        public RHSettingValue[] DefaultHardwareSettingValues { get; private set; }

        /// <summary>
        /// Inherited hardware ptz setting values 
        /// </summary>
        [DataMember]
        public RHSettingValue[] InheritedHardwarePtzSettingValues { get; private set; }

        /// <summary>
        /// Default hardware ptz setting values 
        /// </summary>
        [DataMember]
        public RHSettingValue[] DefaultHardwarePtzSettingValues { get; private set; }

        /// <summary>
        /// Information about additional inherited  settings, profiles and events of added/changed devices
        /// </summary>
        [DataMember]
        public RHSettingsDevice[] SettingsDevices { get; private set; }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
        /// Initializes an instance of <see cref="ReplaceHardwareResponse" />.
        /// </summary>
        /// <param name="status"><see cref="Status" /></param>
        /// <param name="inheritedDevices"><see cref="InheritedDevices" /></param>
        /// <param name="addedDevices"><see cref="AddedDevices" /></param>
        /// <param name="addedDeviceIds"><see cref="AddedDeviceIds" /></param>
        /// <param name="removedDevices"><see cref="RemovedDevices" /></param>
        /// <param name="inheritedHardwareSettingValues"><see cref="InheritedHardwareSettingValues" /></param>
        /// <param name="defaultHardwareSettingValues"><see cref="DefaultHardwareSettingValues" /></param>
        /// <param name="inheritedHardwarePtzSettingValues"><see cref="InheritedHardwarePtzSettingValues" /></param>
        /// <param name="defaultHardwarePtzSettingValues"><see cref="DefaultHardwarePtzSettingValues" /></param>
        /// <param name="settingsDevices"><see cref="SettingsDevices" /></param>
        public ReplaceHardwareResponse(
                                        string status,
                                        string[] inheritedDevices,
                                        string[] addedDevices,
                                        string[] addedDeviceIds,
                                        string[] removedDevices,
                                        RHSettingValue[] inheritedHardwareSettingValues,
                                        RHSettingValue[] defaultHardwareSettingValues,
                                        RHSettingValue[] inheritedHardwarePtzSettingValues,
                                        RHSettingValue[] defaultHardwarePtzSettingValues,
                                        RHSettingsDevice[] settingsDevices)
        {
            // Status is the only value stored as given; it may be null.
            this.Status = status;
            // Null arrays become empty ones, so consumers can enumerate each list without a null
            // check. The same holds for every array below.
            this.InheritedDevices = inheritedDevices ?? new string[0];
            this.AddedDevices = addedDevices ?? new string[0];
            this.AddedDeviceIds = addedDeviceIds ?? new string[0];
            this.RemovedDevices = removedDevices ?? new string[0];
            // Hardware settings and PTZ settings are split into inherited and default lists; the
            // inherited ones carry values over from the old hardware, and the default ones come
            // from the new driver.
            this.InheritedHardwareSettingValues = inheritedHardwareSettingValues ?? new RHSettingValue[0];
            this.DefaultHardwareSettingValues = defaultHardwareSettingValues ?? new RHSettingValue[0];
            this.InheritedHardwarePtzSettingValues = inheritedHardwarePtzSettingValues ?? new RHSettingValue[0];
            this.DefaultHardwarePtzSettingValues = defaultHardwarePtzSettingValues ?? new RHSettingValue[0];
            // SettingsDevices holds per-device detail for devices that were added or changed. It
            // is empty, never null, when nothing was reported.
            this.SettingsDevices = settingsDevices ?? new RHSettingsDevice[0];
        }
		#endregion Constructor

		#region Methods

		/// <summary>
		/// Invokes the <see cref="ICommonResponseVisitor.Visit(ReplaceHardwareResponse)" /> method.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor fails here with ArgumentNullException before any dispatch takes
            // place.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // The static type of this selects the ReplaceHardwareResponse overload of Visit.
            visitor.Visit(this);
        } // void Accept(ICommonResponseVisitor)

        /// <summary>
        /// Invokes the <see cref="ICommonResponseVisitorAsync.Visit(ReplaceHardwareResponse)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public async override Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned Task instead of throwing
            // straight away.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // The Task from the visitor is awaited so that its failures flow back to the caller.
            await visitor.Visit(this);
        } // Task AcceptAsync(ICommonResponseVisitorAsync)

        #endregion
    }
}
