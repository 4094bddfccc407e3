namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Represents the type of the security attribute.
    /// </summary>
    public enum SecurityAttributeType
	{
		/// <summary>
		/// Device security attribute.
		/// </summary>
		Device,
		/// <summary>
		/// Application security attribute.
		/// </summary>
		Application,
	}
}
