namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Recognized single letter (and full name) alarm filter states
	/// </summary>
	/// <remarks>
	/// The values are the character codes of the single letter states.
	/// </remarks>
	public enum ManagementStates
	{
		/// <summary> 'A' </summary>
		Closed = 65,
		/// <summary> 'D' </summary>
		InProgress = 68,
		/// <summary> 'E' </summary>
		New = 69,
	}
}
