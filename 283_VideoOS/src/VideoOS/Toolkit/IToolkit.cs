namespace VideoOS.Toolkit
{
	/// <summary>
	/// A toolkit that <see cref="IToolkitFactory"/> made from a configuration XML.
	/// </summary>
	public interface IToolkit
	{
		/// <summary>
		/// Sets the configuration values that the configuration XML marks with the update key.
		/// </summary>
		void UpdateConfiguration(string key, string value);
	}
}
