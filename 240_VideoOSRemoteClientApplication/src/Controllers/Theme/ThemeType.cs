namespace VideoOS.RemoteClient.Application.Controllers.Theme
{
	/// <summary>
	/// The currently supported theme styles.
	/// </summary>
	public enum ThemeType
	{
		/// <summary>
		/// A dark layout theme.
		/// </summary>
		Dark,

		/// <summary>
		/// A light layout theme ("day mode").
		/// </summary>
		Light
	}
}
