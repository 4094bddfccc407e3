using System;

namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Plain id and display-name pair used for each line of the duplicate message.
	/// </summary>
	public class ItemInfo
	{

		/// <summary>
		/// Id of the item.
		/// </summary>
		/// <value>The id.</value>
		public Guid Id { get; set; }


		/// <summary>
		/// Name of the item.
		/// </summary>
		/// <value>The name.</value>
		public String Name { get; set; }
	}
}
