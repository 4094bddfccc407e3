namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Item states, the first character of an item's StatusView
	/// </summary>
	/// <remarks>
	/// The values are the character codes that the clients colour items by.
	/// </remarks>
	public enum ItemStates
	{
		/// <summary> '1', green </summary>
		Responding = '1',
		/// <summary> '2', red </summary>
		NotResponding = '2',
		/// <summary> '3', yellow </summary>
		Snoozing = '3',
		/// <summary> '4', black </summary>
		Disabled = '4',
		/// <summary> '6', orange </summary>
		DisableNewEvents = '6',
	}
}
