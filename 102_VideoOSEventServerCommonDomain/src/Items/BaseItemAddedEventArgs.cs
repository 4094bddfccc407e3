/*
 * Event payload naming an added item by id and ItemType.
 */
namespace VideoOS.EventServer.Common.Domain.Items
{
	using System;

	public class BaseItemAddedEventArgs : EventArgs
	{
		public string ItemId { get; set; }

		public ItemType ItemType { get; set; }
	}
}
