using System;

namespace VideoOS.RemoteClient.Application.Managers
{
	/// <summary>
	/// Event data for an offline-mode restart, carrying the project file path that was loaded at
	/// the time.
	/// </summary>
	public class OfflineRestartEventArgs : EventArgs
	{
		/// <summary>
		/// The path to the currently loaded project (*.ssp)
		/// </summary>
		public string ProjectFile { get; }

		/// <summary>
		/// Creates a new instance of the <see cref="OfflineRestartEventArgs"/> class.
		/// </summary>
		/// <param name="projectFile">The path to the currently loaded project (*.ssp).</param>
		public OfflineRestartEventArgs(string projectFile)
		{
			// The path is stored as given; null or empty is not rejected here.
			ProjectFile = projectFile;
		}
	}
}
