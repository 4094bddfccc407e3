/*
 * Represents one view group backed by a ServerGroup and exposes it through IViewGroup. Its child
 * views, child groups and custom properties are lazily created collections keyed by this group's
 * Id, and each is handed the same read-access flag. The New* methods only build unsaved objects
 * that have this group as parent; they reach the store only when the caller invokes Create on
 * them. Update and Delete act on this group directly.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implements IViewGroup and represent one ViewGroup.
    /// </summary>
    public class ServerIViewGroup : IViewGroup
    {
        private IGeminiRequestContext _requestContext;
        private ServerGroup _serverGroup;
        /// <summary>
        /// Passed unchanged to every child collection, so a group built with it set lets the whole
        /// subtree load without security checks.
        /// </summary>
        private bool _readAccessVerified;

        private ServerICustomPropertyCollection _customProperies;
        private ServerIViewGroupCollection _childServerGroups;
        private ServerIViewCollection _childViews;


        internal ServerIViewGroup(IGeminiRequestContext requestContext, ServerGroup serverGroup) :
            this(requestContext, serverGroup, false)
        {
        }

        internal ServerIViewGroup(IGeminiRequestContext requestContext, ServerGroup serverGroup, bool readAccessVerified)
        {
            if (requestContext == null)
            {
                throw new ArgumentException("requestContext cannot be null", "requestContext");
            }
            _requestContext = requestContext;
            _serverGroup = serverGroup;
            _readAccessVerified = readAccessVerified;
        }

        #region IViewGroup interface

        /// <summary>
        /// If CreateServerGroup throws, the Id held before the call is put back on the ServerGroup,
        /// so a failed create leaves that Id as it was; a null Id is not restored.
        /// </summary>
        public void Create()
        {
            string id = null;
            try
            {
                if (_serverGroup != null)
                {
                    id = _serverGroup.Id;
                }
                ServerGroup.CreateServerGroup(_requestContext, _serverGroup);
            }
            catch
            {
                if (id != null)
                {
                    _serverGroup.Id = id;
                }
                throw;
            }
        }

        public ICustomProperties CustomProperties
        {
            get
            {
                if (_customProperies == null)
                {
                    _customProperies = new ServerICustomPropertyCollection(_requestContext, Id.ToString(), _readAccessVerified);
                }
                return _customProperies;
            }
        }

        public void Delete()
        {
            ServerGroup.DeleteServerGroup(_requestContext, Id.ToString());
        }

        /// <summary>
        /// Parsed from the group's Id string on each read, so it throws while that string is null,
        /// as on a group from NewViewGroup(name) before anything assigns an Id.
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid(_serverGroup.Id);
            }
        }

        public string Name
        {
            get
            {
                return _serverGroup.Name;
            }
            set
            {
                _serverGroup.Name = value;
            }
        }

        /// <summary>
        /// The property gets this group's Id as its ObjectId but is not stored; the caller must
        /// call Create or Update on it. Any exception while setting key and value yields null.
        /// </summary>
        public ICustomProperty NewCustomProperty(string key, string value)
        {
            CustomProperty customProperty = new CustomProperty();
            customProperty.ObjectId = _serverGroup.Id;
            ICustomProperty serverCustomProperty;
            try
            {
                serverCustomProperty = new ServerICustomProperty(_requestContext, customProperty);
                serverCustomProperty.Key = key;
                serverCustomProperty.Value = value;
            }
            catch
            {
                serverCustomProperty = null;
            }
            return serverCustomProperty;
        }

        public IView NewView(string name, Guid id)
        {
            // Options start with an empty item array, so AddViewItem on the returned view appends
            // without creating options first; UserDefinedId is the same id string.
            ViewOld view = new ViewOld { Id = id.ToString(), Name = name, ViewOptions = new ViewOptionsOld { UserDefinedId = id.ToString(), ViewItems = new ViewItemOld[0] } };
            IView iView;
            try
            {
                iView = new ServerIView(_requestContext, _serverGroup.Id, view);
            }
            catch
            {
                iView = null;
            }
            return iView;
        }

        /// <summary>
        /// Without an id, the new group's Id is left unset; its parent is this group and its
        /// structure type is the shared view-group type.
        /// </summary>
        public IViewGroup NewViewGroup(string name)
        {
            ServerGroup sg = new ServerGroup { Name = name, ParentId = _serverGroup.Id, StructureType = ServerCommandServiceViewHandling._viewGroupStructureType};
            try
            {
                return new ServerIViewGroup(_requestContext, sg);
            }
            catch
            {
                return null;
            }
        }

        public IViewGroup NewViewGroup(string name, Guid id)
        {
            ServerGroup sg = new ServerGroup { Name = name, ParentId = _serverGroup.Id, Id = id.ToString(), StructureType = ServerCommandServiceViewHandling._viewGroupStructureType };
            try
            {
                return new ServerIViewGroup(_requestContext, sg);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception from UpdateServerGroup is rethrown unchanged.
        /// </summary>
        public void Update()
        {
            try
            {
                ServerGroup.UpdateServerGroup(_requestContext, _serverGroup);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Created once, with this group's Id as the parent.
        /// </summary>
        public IViewGroups ViewGroups
        {
            get
            {
                if (_childServerGroups == null)
                {
                    _childServerGroups = new ServerIViewGroupCollection(_requestContext, Id.ToString(), _readAccessVerified);
                }
                return _childServerGroups;
            }
        }

        public IViews Views
        {
            get
            {
                if (_childViews == null)
                {
                    _childViews = new ServerIViewCollection(_requestContext, Id.ToString(), _readAccessVerified);
                }
                return _childViews;
            }
        }

        #endregion IViewGroup interface
    }
}
