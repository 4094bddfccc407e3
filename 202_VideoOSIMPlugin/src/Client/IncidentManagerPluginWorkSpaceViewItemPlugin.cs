/*
 * Setup-side view item plugin for the Incidents workspace. It supplies an id, icon and name, stays
 * hidden from setup, and creates the view item manager that builds the pane's WPF control.
 */
using System;
using System.Drawing;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// The IncidentManagerPluginWorkSpaceViewItemPlugin is the plugin that represent the workspace plugin in Setup Mode
    /// </summary>
    public class IncidentManagerPluginWorkSpaceViewItemPlugin : ViewItemPlugin
    {
        /// <summary>
        /// Static, so it is shared by all instances; each constructor reassigns it, and Icon
        /// returns whatever was assigned last.
        /// </summary>
        private static Image _treeNodeImage;

        public IncidentManagerPluginWorkSpaceViewItemPlugin()
        {
            _treeNodeImage = Properties.Resources.WorkSpaceIcon;
        }

        public override Guid Id
        {
            get
            {
                return IncidentManagerPluginDefinition.IncidentManagerWorkSpaceViewItemPluginId;
            }
        }

        public override Image Icon
        {
            get
            {
                return _treeNodeImage;
            }
        }

        public override string Name
        {
            get { return "WorkSpace Plugin View Item"; }
        }

        public override bool HideSetupItem
        {
            get
            { return true; }
        }

        /// <summary>
        /// Called by the platform to obtain the manager that generates the workspace's WPF user
        /// control.
        /// </summary>
        public override ViewItemManager GenerateViewItemManager()
        {
            return new IncidentManagerPluginWorkSpaceViewItemManager();
        }

        public override void Init()
        {
        }
        public override void Close()
        {
        }
    }
}
