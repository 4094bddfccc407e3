namespace VideoOS.Import.ServiceController
{
	/// <summary>
	/// The shared registry access stuff should be in VideoOS.Common, but putting it there creates a new version of most of our apps, so
	/// the easy thing to do was to just stick it here, in this Import assembly, and use the same version of the assembly.
	/// </summary>
	internal static class SharedRegistry
	{
		/// <summary>
		/// Path is relative to a registry hive chosen by the caller; the value named below is read
		/// under this key.
		/// </summary>
		public const string RecorderInstallationKey = @"SOFTWARE\VideoOS\Recorder\Installation";
		/// <summary>
		/// Value name only; the full location is RecorderInstallationKey plus this name.
		/// </summary>
		public const string RecorderURIValueName = "ServerURI";
	}
}
