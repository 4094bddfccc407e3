using System;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A ViewItem within a View.
    /// </summary>
    public class ServerIViewItem : IViewItem
    {
        private IGeminiRequestContext _requestContext;
        private ViewItem _viewItem;

        /// <summary>
        /// Unique id of the ViewItem
        /// </summary>
        public Guid Id
        {
            // Throws FormatException if the stored id string is not a valid Guid.
            get { return new Guid(_viewItem.Id); }
        }

        /// <summary>
        /// Definition XML as used by the Smart Client to define the ViewItem
        /// </summary>
        public string DefinitionXml
        {
            get { return _viewItem.DefinitionXml; }
            set { _viewItem.DefinitionXml = value; }
        }

        /// <summary>
        /// Position
        /// </summary>
        public int Position
        {
            get { return _viewItem.Position; }
            set { _viewItem.Position = value; }
        }

        /// <summary>
        /// Wraps the given ViewItem directly; the property setters change it in memory only until
        /// Update is called.
        /// </summary>
        internal ServerIViewItem(IGeminiRequestContext requestContext, ViewItem viewItem)
        {
            _viewItem = viewItem;
            _requestContext = requestContext;
        }

        /// <summary>
        /// Change the Id of the ViewItem.
        /// </summary>
        /// <param name="id">id - Guid</param>
        public void ChangeId(Guid id)
        {
            // Changes the id on the server first; the local id is updated only if that call
            // returns without throwing.
            ViewItem.ChangeViewItemId(_requestContext, _viewItem.Id, id.ToString(), true);
            _viewItem.Id = id.ToString();
        }

        /// <summary>
        /// Save off any changes to the properties of the ViewItem
        /// </summary>
        public void Update()
        {
            // Sends every current property value, including DefinitionXml and Position set since
            // loading.
            ViewItem.UpdateViewItem(_requestContext, _viewItem);
        }
    }
}
