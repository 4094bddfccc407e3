using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    /// <summary>
    /// Workspace, view item and toolbar plugins stay empty until Init finds at least one access
    /// control system manager.
    /// </summary>
    internal class AccessControlPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// The login plugin is listed from construction, because login runs before Init.
        /// </summary>
        private List<LoginPlugin> _loginPlugins = new List<LoginPlugin> { new AccessControlLoginPlugin() };

        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();

        private List<ViewItemPlugin> _viewItemPlugins = new List<ViewItemPlugin>();

        private List<WorkSpaceToolbarPlugin> _workSpaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();

        public AccessControlPluginDefinition()
        {
        }

        /// <summary>
        /// Gets the Id. This is used by the client to reference the plugin.
        /// </summary>
        public override Guid Id => new Guid("252AA581-4633-422B-8AED-7CCC72DF5F19");

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => Strings.DRARIVEL_PLUGINS_NAME;

        /// <summary>
        /// Gets the icon for the plugin. May be null if the plugin does not have an icon.
        /// </summary>
        /// <value>The icon.</value>
        public override Image Icon => null;

        /// <summary>
        /// Called by client after completed login and after the login complete configuration of DRARIVEL plugins.
        /// </summary>
        public override void Init()
        {
            // Only managers from a successful access control login exist here; with none, the
            // client gets no access control workspace, view item or toolbar.
            if (AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false).Any())
            {
                _workSpacePlugins.Add(new AccessControlWorkSpacePlugin());
                _viewItemPlugins.Add(new AccessControlWorkSpaceViewItemPlugin());
                _workSpaceToolbarPlugins.Add(new AccessControlSystemWorkSpaceToolbarPlugin());
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Close empties the login plugin list too; the LoginPlugins getter puts a new instance
            // back for the next login.
            _loginPlugins.Clear();
            _workSpacePlugins.Clear();
            _viewItemPlugins.Clear();
            _workSpaceToolbarPlugins.Clear();
            AccessControlManagerCore.Instance.Close();
        }

        /// <summary>
        /// Gets implemented login plugins.
        /// </summary>
        /// <value>The login plugins.</value>
        public override List<LoginPlugin> LoginPlugins
        {
            get
            {
                // Refills the list after Close so a later login again includes the access control
                // login plugin.
                if (!_loginPlugins.Any())
                    _loginPlugins.Add(new AccessControlLoginPlugin());
                return _loginPlugins;
            }
        }

        /// <summary>
        /// Gets implemented view item plugins.
        /// </summary>
        /// <value>The view item plugins.</value>
        public override List<ViewItemPlugin> ViewItemPlugins => _viewItemPlugins;

        /// <summary>
        /// Gets implemented workspace plugins.
        /// </summary>
        /// <value>The workspace plugins.</value>
        public override List<WorkSpacePlugin> WorkSpacePlugins => _workSpacePlugins;

        /// <summary>
        /// Gets implemented workspace toolbar plugins.
        /// </summary>
        /// <value>The workspace toolbar plugins.</value>
        public override List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins => _workSpaceToolbarPlugins;

        /// <summary>
        /// Should this plugin be excluded from the help about box. Can not be changed
        /// </summary>
        public override bool ExcludeFromAboutBox { get { return true; } set { } }
    }
}
