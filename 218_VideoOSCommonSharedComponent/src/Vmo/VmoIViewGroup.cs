using System;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using ICustomProperties = VideoOS.Common.SharedComponent.ViewHandlingInterfaces.ICustomProperties;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of IViewGroup for a VMO tree
    /// </summary>
    public class VmoIViewGroup : IViewGroup
    {
        /// <summary>
        /// Wraps a single VMO view group; subgroups, views and custom properties are wrapped on
        /// each access rather than cached.
        /// </summary>
        private ViewGroup _viewGroup;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="viewGroup">ViewGroup from the VMO tree</param>
        public VmoIViewGroup(ViewGroup viewGroup)
        {
            _viewGroup = viewGroup;
        }

        /// <summary>
        /// Read only id already set
        /// </summary>
        public Guid Id { get { return _viewGroup.Id; } }

        /// <summary>
        /// Name of this view group
        /// </summary>
        public string Name
        {
            get { return _viewGroup.Name; }
            set { _viewGroup.Name = value; }
        }

        /// <summary>
        /// Arbitrary custom properties for this view group
        /// </summary>
        public ICustomProperties CustomProperties
        {
            // Each access creates a new wrapper over the same underlying collection, so changes
            // made through one wrapper show up in all of them.
            get { return new VmoICustomProperties(_viewGroup.CustomProperties); }
        }

        /// <summary>
        /// Collection of subgroups
        /// </summary>
        public IViewGroups ViewGroups
        {
            get { return new VmoIViewGroups(_viewGroup.ViewGroups); }
        }

        /// <summary>
        /// Collection of views
        /// </summary>
        public IViews Views { get { return new VmoIViews(_viewGroup.Views); } }

        /// <summary>
        /// Delete this object from the server
        /// </summary>
        public void Delete()
        {
            _viewGroup.Delete();
        }

        /// <summary>
        /// Add this object to the server system (compare Update())
        /// </summary>
        public void Create()
        {
            _viewGroup.Create();
        }

        /// <summary>
        /// Update this object on the server identified by the Id already set
        /// </summary>
        public void Update()
        {
            _viewGroup.Update();
        }

        /// <summary>
        /// Create a new Custom Property "under" this object
        /// </summary>
        public ICustomProperty NewCustomProperty(string key, string value)
        {
            // The property is only built here with this group as its parent; Create must be called
            // on the result to store it.
            return new VmoICustomProperty(new CustomProperty(_viewGroup, key, value));
        }

        /// <summary>
        /// Create a new View group under this object
        /// </summary>
        public IViewGroup NewViewGroup(string name, Guid id)
        {
            // The caller supplies the id, which allows a known id to be kept; Create must still be
            // called on the returned group.
            return new VmoIViewGroup(new ViewGroup(_viewGroup, name, id));
        }

        /// <summary>
        /// Create a new View group under this object with a generated id
        /// </summary>
        public IViewGroup NewViewGroup(string name)
        {
            // This overload leaves id assignment to the ViewGroup constructor.
            return new VmoIViewGroup(new ViewGroup(_viewGroup, name));
        }

        /// <summary>
        /// Create a new View under this object
        /// </summary>
        public IView NewView(string name, Guid id)
        {
            // The new view belongs to this group but exists only locally until Create is called on
            // it.
            return new VmoIView(new View(_viewGroup, name, id));
        }
    }
}
