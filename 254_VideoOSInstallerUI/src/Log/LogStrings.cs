using VideoOS.Installer.Logging;

namespace VideoOS.Installer.UI.Log
{
    /// <summary>
    /// Container class for log strings provided by UI and MSI Layer. These strings will be used by automated test script, changes will affect test result.
    /// </summary>
    static class LogStrings
	{
		/// <summary>
		/// Automated test scripts match on these exact texts, so changing any of them changes the
		/// test results.
		/// </summary>
		public const string InstallFailed = "Install failed.";

		public const string SQLServerInstanceNotSpecified = "Specify the default SQL Server instance.";

		public const string UninstallationStarted = "Uninstallation started.";

		/// <summary>
		/// {0} is a format placeholder that callers fill in with string.Format before logging.
		/// </summary>
		public const string ContinueModeActivated = "Installation continues from {0}.";

		public const string UninstallPackage = "Package to uninstall {0}.";
    }
}
