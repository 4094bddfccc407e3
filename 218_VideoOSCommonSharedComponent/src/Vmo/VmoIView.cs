using System;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of IView for a VMO tree
    /// </summary>
    public class VmoIView : IView
    {
        /// <summary>
        /// All members delegate to this view, so changes are pending until Create or Update is
        /// called.
        /// </summary>
        private View _view;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="view">View from the VMO tree</param>
        public VmoIView(View view)
        {
            _view = view;
        }

        /// <summary>
        /// Read only id already set
        /// </summary>
        public Guid Id { get { return _view.Id; } }
        /// <summary>
        /// Name of this view
        /// </summary>
        public string Name
        {
            get { return _view.Name; }
            set { _view.Name = value; }
        }

        /// <summary>
        /// Xml definition for this view - may contain custom properties including a general description
        /// </summary>
        public string DefinitionXml
        {
            get { return _view.DefinitionXml; }
            set { _view.DefinitionXml = value; }
        }

        /// <summary>
        /// Access the View Items for this view
        /// </summary>
        public IViewItems ViewItems
        {
            // A new wrapper is returned on every access, so references should not be compared for
            // identity.
            get { return new VmoIViewItems(_view.ViewItems); }
        }

        /// <summary>
        /// Delete this object from the server
        /// </summary>
        public void Delete()
        {
            _view.Delete();
        }

        /// <summary>
        /// Add this object to the server system (compare Update())
        /// </summary>
        public void Create()
        {
            _view.Create();
        }

        /// <summary>
        /// Update this object on the server identified by the Id already set
        /// </summary>
        public void Update()
        {
            _view.Update();
        }

        /// <summary>
        /// Add another item to the view
        /// </summary>
        public void AddViewItem(int position, Guid id, string definitionXml)
        {
            // The item is built with this view as its parent, and the position becomes its lookup
            // key within the view's items.
            var viewItem = new ViewItem(_view, position, id);
            viewItem.DefinitionXml = definitionXml;
            // Adding to the collection does not by itself store the item on the server; the view
            // still has to be created or updated.
            _view.ViewItems.Add(viewItem);
        }
    }
}
