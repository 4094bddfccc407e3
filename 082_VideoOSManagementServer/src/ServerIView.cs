/*
 * Wraps an in-memory ViewOld for one view inside a known view group and exposes it through IView.
 * Name, DefinitionXml and AddViewItem only change that object. Create, Update and Delete are where
 * it reaches the store, so edits must be followed by one of them to be kept. Its view items are
 * loaded lazily as a separate collection.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A implementation of IView.
    /// </summary>
    public class ServerIView : IView
    {

        private IGeminiRequestContext _requestContext;
        private ViewOld _view;
        private string _viewGroupId;
        private bool _readAccessVerified;

        private ServerIViewItemCollection _viewItems;

        internal ServerIView(IGeminiRequestContext requestContext, string viewGroupId, ViewOld view)
            : this(requestContext, viewGroupId, view, false)
        {
        }

        /// <summary>
        /// readAccessVerified is passed on to the view item collection, letting it skip its own
        /// security check.
        /// </summary>
        internal ServerIView(IGeminiRequestContext requestContext, string viewGroupId, ViewOld view, bool readAccessVerified)
        {
            _requestContext = requestContext;
            _view = view;
            _viewGroupId = viewGroupId;
            _readAccessVerified = readAccessVerified;
        }

        #region IView interface

        public void AddViewItem(int position, Guid id, string definitionXml)
        {
            // Create a new ViewItem on the view with the relevant properties, and add the new view.
            // Make sure no existing viewitem gets lost.
            if (_view.ViewOptions == null)
            {
                // A view with no options gets an empty item array first, so the copy below has
                // something to start from.
                _view.ViewOptions = new ViewOptionsOld();
                _view.ViewOptions.ViewItems = new ViewItemOld[0];
            }
            ViewItemOld newViewItem = new ViewItemOld
            {
                Id = id.ToString(),
                Position = position,
                DefinitionXml = definitionXml,

                // Create ViewItemOption based on the UserDefinedId
                ViewItemOptions = new ViewItemOldOptions { UserDefinedId = id.ToString() },
            };

            // The array is copied into a list, extended and written back, so every existing item
            // is kept and the new one is last whatever its Position value.
            var viewItems = new List<ViewItemOld>(_view.ViewOptions.ViewItems);
            viewItems.Add(newViewItem);
            _view.ViewOptions.ViewItems = viewItems.ToArray();
        }

        public void Create()
        {
            ViewOld.CreateView(_requestContext, _viewGroupId, _view);
        }

        public string DefinitionXml
        {
            get
            {
                return _view.DefinitionXml;
            }
            set
            {
                _view.DefinitionXml = value;
            }
        }

        public void Delete()
        {
            ViewOld.DeleteView(_requestContext, _view.Id);
        }

        /// <summary>
        /// Parsed from the stored string on each read; a value that is not a GUID makes this throw
        /// FormatException.
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid(_view.Id);
            }
        }

        public string Name
        {
            get
            {
                return _view.Name;
            }
            set
            {
                _view.Name = value;
            }
        }

        public void Update()
        {
            ViewOld.UpdateView(_requestContext, _view);
        }

        /// <summary>
        /// Created once, using the view's Id and the same read-access flag.
        /// </summary>
        public IViewItems ViewItems
        {
            get
            {
                if (_viewItems == null)
                {
                    _viewItems = new ServerIViewItemCollection(_requestContext, _view.Id, _readAccessVerified);
                }
                return _viewItems;
            }
        }

        #endregion IView interface
    }
}
