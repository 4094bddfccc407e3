/*
 * Keeps arrays of content holders keyed by view id. A view's holders can be stored once, fetched
 * back as a more specific array type, listed together across all views, or dropped for one view or
 * for all views.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    internal class ContentHolderCache : IContentHolderCache
    {
        private readonly Dictionary<Guid, IContentHolder[]> _contentHolderCache = new Dictionary<Guid, IContentHolder[]>();

        public void AddContentHolders(Guid viewId, IContentHolder[] contentHolders)
        {
            // Dictionary.Add throws ArgumentException when the view id is already cached, so a
            // view's entry is never silently replaced.
            _contentHolderCache.Add(viewId, contentHolders);
        }

        public bool TryGetContentHoldersForView<TReturnType>(Guid viewId, out TReturnType[] contentHolders) where TReturnType : IContentHolder
        {
            contentHolders = null;
            if (_contentHolderCache.ContainsKey(viewId))
            {
                // The cast works only if the stored array was created with TReturnType or a
                // derived element type; otherwise it yields null and the method returns false even
                // though the view is cached.
                contentHolders = _contentHolderCache[viewId] as TReturnType[];

                return contentHolders != null;
            }

            return false;
        }

        public IContentHolder[] GetAllContentHolders()
        {
            return _contentHolderCache.Values.SelectMany(h => h).ToArray();
        }

        public void Remove(Guid viewId)
        {
            _contentHolderCache.Remove(viewId);
        }

        public void Clear()
        {
            _contentHolderCache.Clear();
        }
    }
}
