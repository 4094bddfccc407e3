using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of IViews for a VMO tree
    /// </summary>
    public class VmoIViews : IViews
    {
        /// <summary>
        /// Wraps the views of one view group; lookups can use either the name or the Guid.
        /// </summary>
        private ViewCollection _views;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="views">ViewCollection from the VMO tree</param>
        public VmoIViews(ViewCollection views)
        {
            _views = views;
        }

        /// <summary>
        /// Indexer (get) for getting a specific view by its Name (case insensitive)
        /// </summary>
        /// <param name="viewName">Name of the view to be found</param>
        public IView this[string viewName]
        {
            get
            {
                var view = _views[viewName];
                // A missing name gives null rather than an empty wrapper.
                return (view==null?null:new VmoIView(view));
            }
        }

        /// <summary>
        /// Indexer (get) for getting a specific view by its Guid
        /// </summary>
        /// <param name="id">The Id of the view to be found</param>
        public IView this[Guid id]
        {
            get
            {
                var view = _views[id];
                // A missing id also gives null, so the result can be checked the same way as the
                // name lookup.
                return (view == null ? null : new VmoIView(view));
            }
        }

        /// <summary>
        /// Check whether a view with a name (case insensitive) exists in this collection
        /// </summary>
        /// <param name="key">Name to check for</param>
        public bool Contains(string key)
        {
            // Only names are checked here; there is no Contains overload for an id, so use the
            // Guid indexer and test for null.
            return _views.Contains(key);
        }

        /// <summary>
        /// Enumerate the views wrapped as IView
        /// </summary>
        /// <returns>Enumerator over the wrapped views</returns>
        public IEnumerator<IView> GetEnumerator()
        {
            // The list snapshot isolates enumeration from later changes to the collection.
            var idViews = new List<IView>();
            foreach (View view in _views)
            {
                idViews.Add(new VmoIView(view));
            }
            return idViews.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator delegates to the typed one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
