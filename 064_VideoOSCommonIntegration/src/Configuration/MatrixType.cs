using System.Windows;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Matrix type: enum
	/// </summary>
	public enum MatrixType : byte
	{
		/// <summary>
		/// Zero, the default for an uninitialized byte-backed MatrixType field.
		/// </summary>
		Undefined,
		MatrixMonitor,
		SmartClient,
	}
}
