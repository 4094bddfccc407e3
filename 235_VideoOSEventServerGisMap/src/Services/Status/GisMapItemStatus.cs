/*
 * Looks items up by Guid in the injected item repository and wraps each hit in a GisMapBaseItem
 * that carries only the id; Start is empty and disposal only sets a flag.
 */
using System;

using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Services.Status.Data;

namespace VideoOS.EventServer.GisMap.Services.Status
{
	public class GisMapItemStatus : IGisMapItemStatus
	{
		private bool _disposed;

		private readonly IItemRepository _itemStatus;


		public GisMapItemStatus(IItemRepository itemStatus)
		{
			_itemStatus = itemStatus;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
			}
		}

		public void Start()
		{
		}

		public GisMapBaseItem GetItemById(Guid id)
		{
			BaseItem baseItem = _itemStatus.GetItem(id);
			// An unknown id yields null rather than an exception.
			if (baseItem == null)
				return null;
			return new GisMapBaseItem(baseItem);
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
