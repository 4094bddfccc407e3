/*
 * Lists the views under one parent view group through IViews, keyed by view Id. The dictionary is
 * filled in one of two ways: up front from a View array passed to the internal constructor, or by
 * SecurePopulate querying the store on the first lookup or enumeration. Each entry is a
 * ServerIView built from the ViewOld conversion of a View. Lookups by Guid use the dictionary,
 * while lookups by name scan its values.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A implementation of IViews.
    /// </summary>
    internal class ServerIViewCollection : IViews
    {
        private IGeminiRequestContext _requestContext;
        private string _parentViewGroup;
        private bool _readAccessVerified;

        /// <summary>
        /// Null until populated; SecurePopulate checks it, so a non-null array given to the
        /// constructor means the store is never queried.
        /// </summary>
        private Dictionary<string, IView> _views;

        #region IViews interface
        public ServerIViewCollection(IGeminiRequestContext requestContext, string parentViewGroup)
            : this(requestContext, parentViewGroup, false, null)
        {
        }

        internal ServerIViewCollection(IGeminiRequestContext requestContext, string parentViewGroup, bool readAccessVerified)
            : this(requestContext, parentViewGroup, readAccessVerified, null)
        {
        }

        internal ServerIViewCollection(IGeminiRequestContext requestContext, string parentViewGroup, bool readAccessVerified, View[] views)
        {
            if (requestContext == null)
            {
                throw new ArgumentException("requestContext cannot be null", "requestContext");
            }
            _requestContext = requestContext;
            _parentViewGroup = parentViewGroup;
            _readAccessVerified = readAccessVerified;
            // A null array leaves the dictionary null, so loading is deferred; an empty array
            // yields an empty, already-populated collection.
            if (views != null)
            {
                _views = new Dictionary<string, IView>(StringComparer.OrdinalIgnoreCase);
                foreach (ViewOld viewOld in ViewOld.ConvertToViewOlds(views))
                {
                    _views.Add(viewOld.Id, new ServerIView(_requestContext, _parentViewGroup, viewOld, _readAccessVerified));
                }
            }
        }

        /// <summary>
        /// Matches by Name, not by Id, through the name indexer.
        /// </summary>
        public bool Contains(string viewName)
        {
            SecurePopulate();
            return this[viewName] != null;
        }

        public IView this[Guid id]
        {
            get
            {
                SecurePopulate();
                IView iView;
                // Guid.ToString gives lower-case hex, and the case-insensitive comparer lets it
                // match an Id stored in upper case.
                if (_views.TryGetValue(id.ToString(), out iView))
                {
                    return iView;
                }
                return null;
            }
        }

        public IView this[string viewName]
        {
            get
            {
                SecurePopulate();
                // The first view whose Name equals viewName under the case-sensitive == operator
                // wins; null when none matches.
                foreach (IView view in _views.Values)
                {
                    if (view.Name == viewName)
                    {
                        return view;
                    }
                }
                return null;
            }
        }

        public IEnumerator<IView> GetEnumerator()
        {
            SecurePopulate();
            return _views.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IViews interface


        #region help-method
        private void SecurePopulate()
        {
            if (_views == null)
            {
                _views = new Dictionary<string, IView>(StringComparer.OrdinalIgnoreCase);
                View[] views;
                // With read access already verified, one unchecked query suffices; otherwise the
                // Ids are fetched first and then the views for those Ids.
                if (_readAccessVerified)
                {
                    views = View.QueryViewsNoSecurity(_requestContext, _parentViewGroup);
                }
                else
                {
                    string[] viewIds = View.QueryViewIds(_requestContext, _parentViewGroup);
                    views = View.QueryViewsByIds(_requestContext, viewIds);
                }
                foreach (ViewOld viewOld in ViewOld.ConvertToViewOlds(views))
                {
                    _views.Add(viewOld.Id, new ServerIView(_requestContext, _parentViewGroup, viewOld, _readAccessVerified));
                }
            }
        }
        #endregion help-method

    }
}
