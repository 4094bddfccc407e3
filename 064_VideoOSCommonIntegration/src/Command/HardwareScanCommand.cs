namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command message for passing device handling actions from the smart client to the recording server.
	/// </summary>
    [System.Serializable]
	[System.Runtime.Serialization.DataContract]
	public class HardwareScanCommand : CommonCommandBase
	{
	    /// <summary>
		/// Default timeout in seconds.
		/// </summary>
		public const int DefaultTimeoutInSeconds = 105;

        /// <summary>
        /// Creates a command with all the parameters in string format.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on.</param>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="hardwareScanOperation">Defining what kind of scan that should be done.</param>
        /// <param name="credentialsXml">Credentials of the device to scan.</param>
        /// <param name="useDefaultCredentials">Use default credentials to scan.</param>
        /// <param name="useSecurePort">Should the secure port of the devices be used when scanning?</param>
        /// <param name="prioritizedDriversXml">The priorities of the drivers.</param>
        /// <param name="selectedDriversXml">The drivers to be used.</param>
        /// <param name="addressIntervalsXml">The addresses of the devices at the site.</param>
        /// <param name="addressDriverPairsXml">The addresses and the driver to be used.</param>
        /// <param name="hostedScanParametersXml">Parameters needed for scanning hosted infrastructure.</param>
        /// <returns>A command that can be sent with the method SendCommand in the MessageCommunication class.</returns>
        public static HardwareScanCommand Create(System.Guid recorderId,
            System.Guid sessionId,
            HardwareScanOperation hardwareScanOperation,
            string credentialsXml,
            bool useDefaultCredentials,
            bool useSecurePort,
            string prioritizedDriversXml,
            string selectedDriversXml,
            string addressIntervalsXml,
            string addressDriverPairsXml,
            string hostedScanParametersXml)
        {
            // Every field is copied as given, with no null checks and no XML conversion. This
            // differs from the Start*Session methods, so callers must pass XML that is already
            // serialized.
            return new HardwareScanCommand
            {
                RecorderId = recorderId,
                SessionId = sessionId,
                Operation = hardwareScanOperation,
                CredentialsXml = credentialsXml,
                UseDefaultCredentials = useDefaultCredentials,
                UseSecurePort = useSecurePort,
                PrioritizedDriversXml = prioritizedDriversXml,
                SelectedDriversXml = selectedDriversXml,
                AddressIntervalsXml = addressIntervalsXml,
                AddressDriverPairsXml = addressDriverPairsXml,
                HostedScanParametersXml = hostedScanParametersXml
            };
        }

        /// <summary>
        /// The type of command to execute.
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
        public HardwareScanOperation Operation { get; private set; }

        /// <summary>
        /// Id of recording server to act on. All commands have that information.
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public System.Guid RecorderId { get; private set; }

        /// <summary>
        /// Id of the session.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
	    public System.Guid SessionId { get; private set; }

        /// <summary>
        /// Credentials of the device to scan.
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public string CredentialsXml { get; private set; }

        /// <summary>
        /// Use default credentials to scan (manufacturer specific usernames and passwords used by default). 
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
        public bool UseDefaultCredentials { get; private set; }

        /// <summary>
        /// Should the secure port of the devices be used when scanning?
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
        public bool UseSecurePort { get; private set; }

        /// <summary>
        /// The priorities of the drivers.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
	    public string PrioritizedDriversXml { get; private set; }

        /// <summary>
        /// The drivers to be used.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
	    public string SelectedDriversXml { get; private set; }

        /// <summary>
        /// The addresses of the devices at the site.
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public string AddressIntervalsXml { get; private set; }

        /// <summary>
        /// The addresses and the driver to be used.
        /// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public string AddressDriverPairsXml { get; private set; }

        /// <summary>
        /// Parameters needed for scanning hosted infrastructure.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string HostedScanParametersXml { get; private set; }

        /// <summary>
        /// Default constructor. It should only be used by serializers.
        /// </summary>
        public HardwareScanCommand()
        {
            // Each new command gets a fresh session id, so scans started through the Start*Session
            // methods carry their own id. CancelScanSession overwrites it with the id of the
            // session being cancelled. Create overwrites it with the caller's id.
            SessionId = System.Guid.NewGuid();
        }

        /// <summary>
        /// Request an express scan.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="credentials">Credentials of the device to scan.</param>
        /// <param name="useDefaultCredentials">Use default credentials to scan (manufacturer specific usernames and passwords used by default). </param>
        /// <param name="useSecurePort">Should the secure port of the devices be used when scanning?</param>
        /// <param name="prioritizedDrivers">The priorities of the drivers.</param>
        public void StartExpressScanSession(System.Guid recorderId, 
            DeviceDiscovery.Credentials credentials, 
            bool useDefaultCredentials, 
            bool useSecurePort, 
            DeviceDiscovery.ScanPriorities prioritizedDrivers)
        {
            // Both checks run before any property is assigned, so a null argument leaves the
            // command's previous state untouched.
            if (credentials == null) throw new System.ArgumentNullException(nameof(credentials));
            if (prioritizedDrivers == null) throw new System.ArgumentNullException(nameof(prioritizedDrivers));

            RecorderId = recorderId;
            Operation = HardwareScanOperation.ExpressScan;
            // The objects are stored only as XML strings. The receiver must parse them back, so
            // changing ToXml alters what goes over the wire.
            CredentialsXml = credentials.ToXml();
            UseDefaultCredentials = useDefaultCredentials;
            UseSecurePort = useSecurePort;
            PrioritizedDriversXml = prioritizedDrivers.ToXml();
        }

        /// <summary>
        /// Request a range scan.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="credentials">Credentials of the device to scan.</param>
        /// <param name="useDefaultCredentials">Use default credentials to scan (manufacturer specific usernames and passwords used by default). </param>
        /// <param name="prioritizedDrivers">The priorities of the drivers.</param>
        /// <param name="selectedDrivers">The drivers to be used.</param>
        /// <param name="addressIntervals">The addresses of the devices at the site.</param>
        public void StartRangeScanSession(System.Guid recorderId,
            DeviceDiscovery.Credentials credentials,
            bool useDefaultCredentials,
            DeviceDiscovery.ScanPriorities prioritizedDrivers,
            DeviceDiscovery.ScanPriorities selectedDrivers,
            DeviceDiscovery.AddressIntervals addressIntervals)
        {
            // All four checks run before any assignment, so a failure leaves no half-configured
            // range scan.
            if (credentials == null) throw new System.ArgumentNullException(nameof(credentials));
            if (prioritizedDrivers == null) throw new System.ArgumentNullException(nameof(prioritizedDrivers));
            if (selectedDrivers == null) throw new System.ArgumentNullException(nameof(selectedDrivers));
            if (addressIntervals == null) throw new System.ArgumentNullException(nameof(addressIntervals));

            RecorderId = recorderId;
            // UseSecurePort is not set here and keeps whatever value it already had, which is
            // false on a fresh instance.
            Operation = HardwareScanOperation.RangeScan;
            CredentialsXml = credentials.ToXml();
            UseDefaultCredentials = useDefaultCredentials;
            PrioritizedDriversXml = prioritizedDrivers.ToXml();
            SelectedDriversXml = selectedDrivers.ToXml();
            // AddressDriverPairsXml and HostedScanParametersXml are left unchanged. Reusing an
            // instance for a different scan type can carry stale values from the earlier call.
            AddressIntervalsXml = addressIntervals.ToXml();
        }

        /// <summary>
        /// Request a manual scan.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="credentials">Credentials of the device to scan.</param>
        /// <param name="useDefaultCredentials">Use default credentials to scan (manufacturer specific usernames and passwords used by default). </param>
        /// <param name="prioritizedDrivers">The priorities of the drivers.</param>
        /// <param name="selectedDrivers">The drivers to be used.</param>
        /// <param name="addressDriverPairs">The addresses and the driver to be used.</param>
        public void StartManualScanSession(System.Guid recorderId,
            DeviceDiscovery.Credentials credentials,
            bool useDefaultCredentials,
            DeviceDiscovery.ScanPriorities prioritizedDrivers,
            DeviceDiscovery.ScanPriorities selectedDrivers,
            DeviceDiscovery.AddressDriverPairs addressDriverPairs)
        {
            // All four checks run before any assignment, so a failure leaves the command
            // unchanged.
            if (credentials == null) throw new System.ArgumentNullException(nameof(credentials));
            if (prioritizedDrivers == null) throw new System.ArgumentNullException(nameof(prioritizedDrivers));
            if (selectedDrivers == null) throw new System.ArgumentNullException(nameof(selectedDrivers));
            if (addressDriverPairs == null) throw new System.ArgumentNullException(nameof(addressDriverPairs));

            RecorderId = recorderId;
            // AddressIntervalsXml and UseSecurePort are not set here and keep earlier values.
            Operation = HardwareScanOperation.ManualScan;
            CredentialsXml = credentials.ToXml();
            UseDefaultCredentials = useDefaultCredentials;
            PrioritizedDriversXml = prioritizedDrivers.ToXml();
            SelectedDriversXml = selectedDrivers.ToXml();
            // The manual scan sends explicit address-to-driver pairs instead of address intervals.
            AddressDriverPairsXml = addressDriverPairs.ToXml();
        }

        /// <summary>
        /// Request a hosted scan.
        /// </summary>
        public void StartHostedScanSession(
            System.Guid recorderId, DeviceDiscovery.HostedScanParameters hostedScanParameters
            )
        {
            // Only the hosted parameters are checked and sent. Credentials and driver lists keep
            // any earlier values.
            if (hostedScanParameters == null) throw new System.ArgumentNullException(nameof(hostedScanParameters));

            RecorderId = recorderId;
            // The recorder id and operation are set for the hosted scan, but the session id stays
            // as generated in the constructor.
            Operation = HardwareScanOperation.HostedScan;
            HostedScanParametersXml = hostedScanParameters.ToXml();
        }

        /// <summary>
        /// Cancel a scan.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="sessionId">Id of the session.</param>
        public void CancelScanSession(System.Guid recorderId, System.Guid sessionId)
        {
            // This needs no credentials. Only the recorder, operation and the session to cancel
            // are sent.
            RecorderId = recorderId;
            Operation = HardwareScanOperation.CancelScan;
            // The id of the session being cancelled replaces the generated one, so the receiver
            // can match it to the running scan.
            SessionId = sessionId;
        }

        /// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor throws before any dispatch. The overload of Visit is chosen from the
            // static type of this, which is what routes the message to its handler.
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
            // The null check runs inside the async method, so the exception is placed on the
            // returned task rather than thrown synchronously.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
