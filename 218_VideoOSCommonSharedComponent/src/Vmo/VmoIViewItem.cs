using System;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of IViewItem for a VMO tree
    /// </summary>
    public class VmoIViewItem : IViewItem
    {
        /// <summary>
        /// Forwards to a VMO view item; edits are stored only when Update is called.
        /// </summary>
        private ViewItem _viewItem;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="viewItem">ViewItem from the VMO tree</param>
        public VmoIViewItem(ViewItem viewItem)
        {
            _viewItem = viewItem;
        }

        /// <summary>
        /// Read only id already set
        /// </summary>
        public Guid Id { get { return _viewItem.Id; } }

        /// <summary>
        /// Position for this view item
        /// </summary>
        public int Position
        {
            get { return _viewItem.Position; }
            // Changing the position may affect lookups by position, since the item collection is
            // indexed by a position string.
            set { _viewItem.Position = value; }
        }

        /// <summary>
        /// Xml definition for this view - may contain custom properties including a general description
        /// </summary>
        public string DefinitionXml
        {
            get { return _viewItem.DefinitionXml; }
            set { _viewItem.DefinitionXml = value; }
        }


        /// <summary>
        /// Change the Id to a different Guid
        /// </summary>
        public void ChangeId(Guid id)
        {
            // The new id is forwarded to the VMO item without checks here; Update uses whatever id
            // is set at that point.
            _viewItem.ChangeId(id);
        }

        /// <summary>
        /// Update this object on the server identified by the Id already set
        /// </summary>
        public void Update()
        {
            _viewItem.Update();
        }
    }
}
