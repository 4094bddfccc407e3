using System.Globalization;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// Global/static application environment for Vmo Client needs.
	/// </summary>
	public class VmoClientEnvironment
	{
		/// <summary>
		/// Culture that is used for displaying information to the user.
		/// </summary>
		public CultureInfo CurrentUICulture { get; set; }

		internal CultureInfo ResolveUICulture()
		{
			// An explicitly set culture takes precedence; otherwise the calling thread's UI
			// culture is used, which can differ per thread.
			if (CurrentUICulture != null)
			{
				return CurrentUICulture;
			}

			return CultureInfo.CurrentUICulture;
		}
	}
}
