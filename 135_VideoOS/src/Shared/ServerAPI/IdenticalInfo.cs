namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Any of the three parts may be null; null parts are left out of the message.
	/// </summary>
	public class IdenticalInfo
	{
		/// <summary>
		/// All info on the Item.
		/// </summary>
		/// <value>The item.</value>
		public ItemInfo Item { get; set; }

		/// <summary>
		/// All info on the recorder.
		/// </summary>
		/// <value>The recorder.</value>
		public ItemInfo Recorder { get; set; }

		/// <summary>
		/// All info on the server.
		/// </summary>
		/// <value>The server.</value>
		public ItemInfo Server { get; set; }
	}
}
