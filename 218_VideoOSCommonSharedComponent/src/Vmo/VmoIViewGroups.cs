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
    /// Implementation of IViewGroups for a VMO tree
    /// </summary>
    public class VmoIViewGroups : IViewGroups
    {
        /// <summary>
        /// Wraps a collection of view groups, which may be the top level of a smart client or the
        /// subgroups of one group.
        /// </summary>
        private ViewGroupCollection _viewGroups;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="viewGroups">ViewGroupCollection from the VMO tree</param>
        public VmoIViewGroups(ViewGroupCollection viewGroups)
        {
            _viewGroups = viewGroups;
        }

        /// <summary>
        /// Indexer (get) for getting a specific view group by its name
        /// </summary>
        /// <param name="index">The name of the view group to be found</param>
        public IViewGroup this[string index]
        {
            get
            {
                var viewGroup = _viewGroups[index];
                // An unknown name gives null instead of a wrapper, so callers must check for null
                // before use.
                return (viewGroup == null ? null : new VmoIViewGroup(viewGroup));
            }
        }

        /// <summary>
        /// Indexer (get) for getting a specific view group by its Guid
        /// </summary>
        /// <param name="id">The Id of the view group to be found</param>
        public IViewGroup this[Guid id]
        {
            get
            {
                var viewGroup = _viewGroups[id];
                // Lookup by Guid follows the same null rule as lookup by name.
                return (viewGroup == null ? null : new VmoIViewGroup(viewGroup));
            }
        }

        /// <summary>
        /// Check whether a view group with a name (case insensitive) exists in this collection
        /// </summary>
        /// <param name="key">Name to check for</param>
        public bool Contains(string key)
        {
            return _viewGroups.Contains(key);
        }

        /// <summary>
        /// Enumerate the view groups wrapped as IViewGroup
        /// </summary>
        /// <returns>Enumerator over the wrapped view groups</returns>
        public IEnumerator<IViewGroup> GetEnumerator()
        {
            // The list snapshot means changes to the collection during enumeration do not affect
            // the items already yielded.
            var idViewGroups = new List<IViewGroup>();
            foreach (ViewGroup viewGroup in _viewGroups)
            {
                idViewGroups.Add(new VmoIViewGroup(viewGroup));
            }
            return idViewGroups.GetEnumerator();
        }

        /// <summary>
        /// The non-generic form delegates to the typed enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
