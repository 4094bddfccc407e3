namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	/// <summary>How a recorder is shown: its drive letter, vendor and product.</summary>
	public class RecorderIdentifier
	{
		public bool IncludeDriveLetter { get; set; }

		public string DriveLetter { get; set; }

		public string VendorId { get; set; }

		public string ProductId { get; set; }

		/// <summary>For example "E: VENDOR DVD-RW".</summary>
		public string DisplayName
		{
			get
			{
				string name = (VendorId + " " + ProductId).Trim();
				if (IncludeDriveLetter && !string.IsNullOrEmpty(DriveLetter))
					return DriveLetter + ": " + name;

				return name;
			}
		}
	}
}
