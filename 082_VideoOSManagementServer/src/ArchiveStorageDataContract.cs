namespace VideoOS.Management.Server
{
	/// <summary>
	/// Knows about an ArchiveStorage in the VMS
	/// </summary>
	internal class ArchiveStorageDataContract
	{
		/// <summary>
		/// Unique identifier of the ArchiveStorage
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// Name identifying the ArchiveStorage
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Descriptive string describing use of ArchiveStorage
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// Path to the archive storage.
		/// </summary>
		public string Path { get; set; }
		/// <summary>
		/// True, if the storage is the one used as the initial destination for video data from a device.
		/// </summary>
		public bool IsDefault { get; set; }
		/// <summary>
		/// When the ArchiveStorage was created
		/// </summary>
		public System.DateTime CreatedDate { get; set; }
		/// <summary>
		/// Last time the ArchiveStorage was updated
		/// </summary>
		public System.DateTime LastModified { get; set; }
		/// <summary>
		/// How long to keep recorded media (minutes)
		/// </summary>
		public int RetainMinutes { get; set; }
		/// <summary>
		/// Max size of storage before media is swept (MB)
		/// </summary>
		public long MaxSize { get; set; }
		/// <summary>
		/// True, if frame rate should be reduced in the archive.
		/// </summary>
		public bool FramerateReductionEnabled { get; set; }
		/// <summary>
		/// Target frame rate in archive.
		/// </summary>
		public double TargetFramerate { get; set; }
		/// <summary>
		/// The archive schedule (xml formatted)
		/// </summary>
		public string ArchiveSchedule { get; set; }		
		/// <summary>
		/// State of the Storage
		/// </summary>
		public bool Mounted { get; set; }
		/// <summary>
		/// The unique identifier of associated recording Storage.
		/// </summary>
		public string RecordingStorageId { get; set; }
		/// <summary>
		/// The unique identifier of associated recording server.
		/// </summary>
		public string RecordingServerId { get; set; }
		/// <summary>
		/// Custom properties
		/// </summary>
		public CustomProperty[] CustomProperties { get; set; }
	}
}
