namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command message for querying the recording server for the hardware setup information from a hardware device.
	/// </summary>
    [System.Serializable]
	[System.Runtime.Serialization.DataContract]
	public class HardwareSetupInformationCommand : CommonCommandBase
	{
	    /// <summary>
	    /// Id of recording server to act on. All commands have that information.
	    /// </summary>
	    [System.Runtime.Serialization.DataMember]
        public System.Guid RecorderId { get; private set; }

	    /// <summary>
		/// Uri to probe for hardware information.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
		public System.Uri Uri { get; private set; }

	    /// <summary>
		/// Username for authenticating on Uri. This should reflect what the generic user name would look like on the Uri,
		/// it doesn't have to be the actual user name. It is needed to authenticate on the Uri.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
		public string UserName { get; private set; }

	    /// <summary>
		/// Password for authenticating on Uri. This should reflect what the generic user name would look like on the Uri,
		/// it doesn't have to be the actual user name. It is needed to authenticate on the Uri.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
		public string Password { get; set; }

	    /// <summary>
		/// Custom driver data received from HardwareUnsupportedResponse.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public string CustomDriverData { get; private set; }

	    /// <summary>
		/// Driver number for which driver should try to detect.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
        public int DriverNumber { get; private set; }

	    /// <summary>
		/// MAC address accepted for hardware.
        /// If set empty no MAC address check are performed.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
        public string AcceptMacAddress { get; private set; }

	    /// <summary>
	    /// True if AAC(AAC-ELD) is supported if device has such capability. False if plain text should
	    /// be used or if ulaw/alaw are required. Note AAC supported does not guarantee AAC will be used,
	    /// device and driver may stil choose a different option. Generally this means using a recording
	    /// server that supports AAC-ELD, if possible, even if ulaw/alaw is the stream setting to avoid
	    /// unnecessary transcoding.
	    /// </summary>
	    [System.Runtime.Serialization.DataMember]
        public bool AacSupported { get; set; }

	    /// <summary>
	    /// Holds the Https port of the device being detected.
	    /// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public int? HttpsPort { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
		/// <param name="uri">Uri to probe for hardware information.</param>
		/// <param name="userName">Username for authenticating on Uri. This should reflect what the generic user name would look like on the Uri,
		/// it doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
		/// <param name="password">Password for authenticating on Uri. This should reflect what the generic user name would look like on the Uri,
		/// it doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
		/// <param name="customDriverData">Custom driver data received from HardwareUnsupportedResponse.</param>
		/// <param name="driverNumber">Driver number for which driver should try to detect.</param>
        /// <param name="acceptMacAddress">MAC address accepted for hardware. If set empty no MAC address check are performed.</param>
        public HardwareSetupInformationCommand(System.Guid recorderId, System.Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress) : 
            this(recorderId, uri, userName, password, customDriverData, driverNumber, acceptMacAddress, false, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="uri">Uri to probe for hardware information.</param>
        /// <param name="userName">Username for authenticating on Uri. This should reflect what the generic user name would look like on the Uri, it doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
        /// <param name="password">Password for authenticating on Uri. This should reflect what the generic user name would look like on the Uri, irt doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
        /// <param name="customDriverData">Custom driver data received from HardwareUnsupportedResponse.</param>
        /// <param name="driverNumber">Driver number for which driver should try to detect.</param>
        /// <param name="acceptMacAddress">MAC address accepted for hardware. If set empty no MAC address check are performed.</param>
        /// <param name="aacSupported">True if AAC(AAC-ELD) is supported if device has such capability.</param>
        public HardwareSetupInformationCommand(System.Guid recorderId, System.Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported) :
            this(recorderId, uri, userName, password, customDriverData, driverNumber, acceptMacAddress, aacSupported, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have thaX information.</param>
        /// <param name="uri">Uri to probe for hardware information.</param>
        /// <param name="userName">Username for authenticating on Uri. This should reflect what the generic user name would look like on the Uri, it doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
        /// <param name="password">Password for authenticating on Uri. This should reflect what the generic user name would look like on the Uri, irt doesn't have to be the actual user name. It is needed to authenticate on the Uri.</param>
        /// <param name="customDriverData">Custom driver data received from HardwareUnsupportedResponse.</param>
        /// <param name="driverNumber">Driver number for which driver should try to detect.</param>
        /// <param name="acceptMacAddress">MAC address accepted for hardware. If set empty no MAC address check are performed.</param>
        /// <param name="aacSupported">True if AAC(AAC-ELD) is supported if device has such capability.</param>
        /// <param name="httpsPort">Holds the Https port of the device being detected.</param>
        public HardwareSetupInformationCommand(System.Guid recorderId, System.Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported, int? httpsPort)
	    {
	        // Values are stored unchecked. A null uri or user name travels as null, and an empty
	        // AcceptMacAddress turns off the MAC check.
	        RecorderId = recorderId;
	        Uri = uri;
	        UserName = userName;
	        // The password is kept as plain text in a data member, so it is serialized with the
	        // command.
	        Password = password;
	        CustomDriverData = customDriverData;
	        DriverNumber = driverNumber;
	        AcceptMacAddress = acceptMacAddress;
	        // Through the shorter constructors this is false, and HttpsPort is null.
	        AacSupported = aacSupported;
	        // A null HttpsPort means no HTTPS port was given for the device.
	        HttpsPort = httpsPort;
	    }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor throws. Otherwise the Visit overload for this command type handles
            // the probe.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned task.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
