using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of IViewItems for a VMO tree
    /// </summary>
    public class VmoIViewItems : IViewItems
    {
        /// <summary>
        /// Wraps the live item collection of one view.
        /// </summary>
        private ViewItemCollection _viewItems;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="viewItems">ViewItemCollection from the VMO tree</param>
        public VmoIViewItems(ViewItemCollection viewItems)
        {
            _viewItems = viewItems;
        }

        /// <summary>
        /// Indexer (get) for getting a specific item by its position (as a string key)
        /// </summary>
        /// <param name="index">The position (string) of the item to be found</param>
        public IViewItem this[string index]
        {
            get
            {
                // The key is the item's position written as a string, not its Guid or name.
                var viewItem = _viewItems[index];
                // An empty position gives null, as in the other collection wrappers.
                return (viewItem == null ? null : new VmoIViewItem(viewItem));
            }
        }

        /// <summary>
        /// Enumerate the view items wrapped as IViewItem
        /// </summary>
        /// <returns>Enumerator over the wrapped view items</returns>
        public IEnumerator<IViewItem> GetEnumerator()
        {
            // Enumeration uses a snapshot list of new wrappers around the current items.
            var idViewItems = new List<IViewItem>();
            foreach (ViewItem viewItem in _viewItems)
            {
                idViewItems.Add(new VmoIViewItem(viewItem));
            }
            return idViewItems.GetEnumerator();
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
