using System;
using System.Globalization;

namespace VideoOS.Common.Integration.Extensions
{
	/// <summary>
	/// Provides extensions methods for <see cref="Version"/> instances.
	/// </summary>
	public static class VersionExtensions
	{
		/// <summary>
		/// Gets the version without the Build part.
		/// </summary>
		/// <param name="version">Version</param>
		/// <returns>The version without the build part.</returns>
		public static Version GetVersionWithoutBuild(this Version version)
		{
			if(version == null)
				throw new ArgumentNullException(nameof(version));

			// Build is forced to 0 rather than dropped, and Revision is kept. For example,
			// 5.2.1234.3 becomes 5.2.0.3.
			return version.Revision < 0 ? new Version(version.Major, version.Minor, 0) : new Version(version.Major, version.Minor, 0, version.Revision);
		}

		/// <summary>
		/// Gets a string representation of this <see cref="Version"/>.
		/// </summary>
		/// <param name="version">Instance.</param>
		/// <returns>A string.</returns>
		public static string GetVersionDisplayValue(this Version version)
		{
			if(version == null)
				throw new ArgumentNullException(nameof(version));

			// Build is left out and the revision is appended as a letter. For example, 5.2.x.3
			// gives "5.2c".
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", version.Major, version.Minor, GetRevisionLetter(version));
		}

		private static string GetRevisionLetter(Version ver)
		{
			// Revision is -1 when unset. Values from 1 to 25 map to 'a' to 'y', revision 0 maps to
			// the backtick, and anything outside 0..25 shows as " (Rev n)".
			if(ver.Revision < 0 || ver.Revision > 25)
				return string.Format(CultureInfo.InvariantCulture, @" (Rev {0})", ver.Revision);

			// 96 is one below 'a', so revision 1 becomes 'a'. For example, 1 + 96 = 97 = 'a'.
			var letter = System.Convert.ToChar(ver.Revision + 96);
			return letter.ToString();
		}
	}
}
