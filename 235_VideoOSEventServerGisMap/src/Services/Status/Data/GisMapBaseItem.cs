/*
 * Wraps a domain item and keeps only its Guid as Id, rejecting a null item.
 */
using System;

using VideoOS.EventServer.Common.Domain.Items;

namespace VideoOS.EventServer.GisMap.Services.Status.Data
{
	public class GisMapBaseItem
	{
		public Guid Id { get; }

		public GisMapBaseItem(BaseItem baseItem)
		{
			if (baseItem == null)
			{
				throw new ArgumentNullException(nameof(baseItem));
			}

			Id = baseItem.Guid;
		}
	}
}
