namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response message for scanning hardware operation - scan progression(scanning resulting lists).
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class HardwareScanProgressResponse : CommonResponseBase
    {
        /// <summary>
        /// Make copy of response.
        /// </summary>
        /// <param name="scanResultXml">Copy of ScanResult serialized to xml.</param>
        public static HardwareScanProgressResponse Create(string scanResultXml)
        {
            // The given XML is stored without a null check. The ScanResult constructor does check
            // its argument.
            return new HardwareScanProgressResponse
            {
                ScanResultXml = scanResultXml
            };
        }

        /// <summary>
        /// Copy of ScanResult serialized to xml.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ScanResultXml { get; set; }

        /// <summary>
        /// This private parameterless constructor is used by Create and by serializers. Outside
        /// code must use Create or the ScanResult constructor.
        /// </summary>
        HardwareScanProgressResponse()
        {
        }

	    /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="scanResult">Results from a scan to send to the smart client.</param>
		public HardwareScanProgressResponse(DeviceDiscovery.ScanResult scanResult)
        {
            // A null result throws before any XML is produced, so the response never carries a
            // null from this path.
            if (scanResult == null)
                throw new System.ArgumentNullException(nameof(scanResult));
            ScanResultXml = scanResult.ToXml();
        }

		/// <summary>
		/// Convert the message to a friendly string. These messages are logged to disk.
		/// </summary>
		/// <returns>A friendly string version of the message.</returns>
		public override string ToString()
        {
            // Only the type name is logged, so the scan result XML is never written to the log.
            return GetType().Name;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise the Visit overload is picked by this concrete
            // response type.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned task instead of throwing
            // synchronously.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
	}
}
