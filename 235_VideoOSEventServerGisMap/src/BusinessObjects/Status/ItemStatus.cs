/*
 * Item status service that forwards id lookups to the shared Interface.ItemStatus.Instance and
 * keeps no state apart from a disposed flag.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Status
{
    using System;

    public class ItemStatus : IItemStatus
    {
        #region Fields

        private bool _disposed;

        #endregion

        #region Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
            }
        }

        #endregion

        #region IService Members

        public void Start()
        {
        }

        #endregion

        #region IItemStatus Members

        /// <summary>
        /// Synchronous: returns whatever the shared instance returns for the id, with no caching or
        /// null handling here.
        /// </summary>
        public Status.Data.BaseItem GetItemById(Guid id)
        {
            return Interface.ItemStatus.Instance.GetItemById(id);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
