/*
 * Contract for a per-view cache of content holders: add, fetch typed by view id, list all, remove
 * one view, or clear everything.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    public interface IContentHolderCache
    {
        void AddContentHolders(Guid viewId, IContentHolder[] contentHolders);

        bool TryGetContentHoldersForView<TReturnType>(Guid viewId, out TReturnType[] contentHolders)
            where TReturnType : IContentHolder;

        IContentHolder[] GetAllContentHolders();
        void Remove(Guid viewId);
        void Clear();
    }
}
