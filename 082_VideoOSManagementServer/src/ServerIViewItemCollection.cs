/*
 * Exposes the items of one view as a lazily loaded collection looked up by item Id. The first
 * indexer or enumeration call runs SecurePopulate, which queries the view's items once and caches
 * them as ServerIViewItem wrappers, so later changes on the server are not picked up. When
 * readAccessVerified is set, the query that skips the security check is used instead.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    internal class ServerIViewItemCollection : IViewItems
    {
        IGeminiRequestContext _requestContext;
        string _viewId;
        bool _readAccessVerified;
        Dictionary<string, IViewItem> _viewItems;

        /// <summary>
        /// Creates an instance of the ServerIViewItemCollection collection.
        /// </summary>
        /// <param name="requestContext">The IGeminiRequestContext</param>
        /// <param name="viewId">Handle to the parent View</param>
        public ServerIViewItemCollection(IGeminiRequestContext requestContext, string viewId)
            :this(requestContext, viewId, false)
        {
        }

        /// <summary>
        /// None of the arguments are checked here, so whatever is passed reaches the queries as
        /// given.
        /// </summary>
        internal ServerIViewItemCollection(IGeminiRequestContext requestContext, string viewId, bool readAccessVerified)
        {
            _requestContext = requestContext;
            _viewId = viewId;
            _readAccessVerified = readAccessVerified;
        }

        /// <summary>
        /// Indexer - given the id of the IViewItem
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IViewItem this[string index]
        {
            get
            {
                SecurePopulate();
                // Keys ignore case, so an Id in upper or lower case finds the same item; a null
                // index makes TryGetValue throw ArgumentNullException.
                if (_viewItems.TryGetValue(index, out IViewItem viewItem))
                {
                    return viewItem;
                }
                return null;
            }
        }

        #region IEnumerable<IViewItem> Members

        /// <summary>
        /// Return the Enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IViewItem> GetEnumerator()
        {
            SecurePopulate();
            return _viewItems.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private void SecurePopulate()
        {
            // Once assigned, the dictionary is never rebuilt, so each instance queries at most
            // once, even if that query throws.
            if (_viewItems == null)
            {
                _viewItems = new Dictionary<string, IViewItem>(StringComparer.OrdinalIgnoreCase);

                ViewItem[] vi;
                if (_readAccessVerified)
                {
                    vi = View.QueryViewItemsNoSecurity(_requestContext, _viewId);
                }
                else
                {
                    vi = View.QueryViewItems(_requestContext, _viewId);
                }

                foreach (ViewItem item in vi)
                {
                    // A repeated item Id, ignoring case, makes Add throw ArgumentException.
                    _viewItems.Add(item.Id, new ServerIViewItem(_requestContext, item));
                }
            }
        }
    }
}
