/*
 * Checks a user's authorization for an item by passing the user ids, the kind and the item id as a
 * string to GisMapPermissionManager.Instance on a thread-pool task and returning its result; Start
 * is empty and disposal only sets a flag.
 */
using System;
using System.Threading.Tasks;

using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface;

namespace VideoOS.EventServer.GisMap.Services.Security
{
	public class Authorization : IAuthorization
	{
		private bool _disposed;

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

        public async Task<Data.AuthorizationType> CheckAuthorization(Interface.Data.UserId[] userIds, Guid kind, Guid id)
        {
            return await Task.Run(() => GisMapPermissionManager.Instance.CheckAuthorization(userIds, kind, id.ToString()));
        }

        public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
