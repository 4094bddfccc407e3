using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Util;
using VideoOS.Analytics.Events.Server;
using VideoOS.Analytics.Events.Admin;
using VideoOS.Analytics.Events.Resources;

namespace VideoOS.Analytics.Events
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Analytics Events PluginDefinition 
    /// A global registration (id is hardcoded) that is a singleton object used by both the Management Client and Event Server
    /// </summary>
    public class AnaltyicsEventsDefinition : PluginDefinition
    {
        /// <summary>
        /// Nodes are filled only in the Service environment, or in Administration when the event
        /// server is registered.
        /// </summary>
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        /// <summary>
        /// Filled only in Administration, so the service side never shows the options dialog.
        /// </summary>
        private List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        private bool _isAdmin = false;
        private ItemNode _analyticsEventsNode;
 
        /// <summary>
        /// The Id of this Plugin
        /// </summary>
        internal static Guid PluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");

        /// <summary>
        /// EventServer plugin Id
        /// </summary>
        internal static Guid EventServerPluginId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");

        /// <summary>
        /// This Id is used by both the Management Client and the Event Server in order
        /// to consolidate the settings of the plugin under Event Servers\Settings\Plugin settings in the
        /// Management Client user interface.
        /// </summary>
        internal static Guid EventServerSettingsKind = new Guid("57F2C56E-CECC-45c0-AA0F-2C3A966FD484");

        /// <summary>
        /// Init
        /// </summary>
        public override void Init()
        {
            // Only the background list is cleared; the options dialog list is added to on every
            // Init.
            _backgroundPlugins.Clear();
            bool ecsAdmin = false;
            // The service gets the listener and the tree node; Administration gets the dialog and
            // the node only when the event server is registered.
            if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.Service))
            {
                _backgroundPlugins.Add(new AnalyticsEventsBackgroundPlugin());
                ecsAdmin = true;
            }
            else if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.Administration) && IsEventServerRegistered())
            {
                _toolsOptionsDialogPlugins.Add(new AnalyticsEventOptionsDialogPlugin());
                _isAdmin = true;
                ecsAdmin = true;
            }
            
            if(ecsAdmin)
            {
                Image aeOverlayIcon = IconResources.LighteningSTANDARDlook_EVENT;
                Image aeIcon = IconResources.LighteningSTANDARD;
                _analyticsEventsNode = new ItemNode(
                                 AnalyticsEventItemManager.ItemKind,
                                 Guid.Empty,
                                 StringResources.AnalyticsEvents, // display name
                                 aeIcon, // shown in tree
                                 StringResources.AnalyticsEvents, // shown in top
                                 aeIcon, // shown in top
                                 Category.AlarmDefinition,
                                 false,
                                 ItemsAllowed.Many,
                                 new AnalyticsEventItemManager(),
                                null, null);
                // Placement and sort key fix where the node appears among the event rules.
                _analyticsEventsNode.SortKey = 1000;
                _analyticsEventsNode.PlacementHint = PlacementHint.RulesEvents;
                _analyticsEventsNode.PropertyHeading = StringResources.PropertyHeading;

                _itemNodes.Clear();
                _itemNodes.Add(_analyticsEventsNode);
            }
            AdminPlacementHint = AdminPlacementHint.Root;
        }

        /// <summary>
        /// Gets the icon for the service
        /// </summary>
        public override Image Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a unique ID for the service
        /// </summary>
        public override Guid Id
        {
            get { return PluginId; }
        }

        /// <summary>
        /// Gets the name that will be displayed in the Management Client 
        /// </summary>
        public override string Name
        {
            get { return "Analytics Events"; }
        }

        /// <summary>
        /// Creator name - used for SLA
        /// </summary>
        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }

        /// <summary>
        /// File version for the AnalyticsEvent DLL
        /// </summary>
        public override string VersionString
        {
            get { return AssemblyInfo.DisplayVersion; }
        }

        /// <summary>
        /// Set the guid for the sharedView if you need to share the 'root level' in the ManagementClient
        /// </summary>
        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets the list of background plugins
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        /// <summary>
        /// Gets the list of client plugins
        /// </summary>
        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        /// <summary>
        /// GenerateUserControl creates the UI
        /// </summary>
        /// <returns></returns>
        public override UserControl GenerateUserControl()
        {
            return new HelpPage();
        }

        /// <summary>
        /// This provides the custom inserted options dialog(s)
        /// </summary>
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get 
            {
                // Without read rights on the events node the dialog list is empty, so the dialog
                // is hidden from that user.
                if (_isAdmin && _analyticsEventsNode != null)
                {
                    // Do not need to check specific actions for EventServer unless IsReadAllowed fails for all actions accociated with this item.
                    if (!SecurityAccess.DifferentiatedAdministrationRights.IsReadAllowed(_analyticsEventsNode))
                    {
                        return new List<ToolsOptionsDialogPlugin>();
                    }
                }
                return _toolsOptionsDialogPlugins; 
            }
        }

        /// <summary>
        /// Help page, Exclude from AboutBox
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            get 
            {
                return true;
            }
            // The setter ignores its value, so the plug-in always stays out of the about box.
            set
            {              
            }
        }

        private bool IsEventServerRegistered()
        {
            // Without a configuration there is nothing to query, and the server counts as
            // registered.
            if (Configuration.Instance == null)
                return true;

            // Up to three attempts, each one retried only after a communication failure; any other
            // exception goes to the caller.
            int tryCount = 3;
            while (tryCount > 0)
            {
                try
                {
                    List<Configuration.ServiceURIInfo> info = Configuration.Instance.GetRegisteredServiceUriInfo(new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"), Configuration.Instance.ServerFQID.ServerId);
                    // An empty list, an entry with no URIs, or service data with an empty version
                    // counts as not registered.
                    if (info == null || info.Count == 0 || info[0].UriArray.Count == 0 || info[0].ServiceData.Contains("<MapServer><Version /></MapServer>"))
                        return false;
                    return true;
                }
                catch (CommunicationDRARIVELException)
                {
                    tryCount--;
                }
            }
            return false;
        }
    }
}
