/*
 * Event payload naming a deleted item by id and ItemType.
 */
namespace VideoOS.EventServer.Common.Domain.Items
{
	using System;

	public class BaseItemDeletedEventArgs : EventArgs
	{
		public string ItemId { get; set; }

		public ItemType ItemType { get; set; }
	}
}
