/*
 * Registers the generic-events plugin with the VideoOS platform and keeps a shared,
 * priority-sorted cache of event definitions read from item configurations. The static constructor
 * loads the embedded image and resets the data source entries before any instance exists. Init
 * builds the admin tree node, the background plugin, the tools-options plugin and the message ids,
 * and subscribes to server configuration-change messages; Close unregisters that same receiver.
 * The change handler either restarts the background plugin so new data sources take effect, or
 * clears DefinedEvents so its next read rebuilds the list. GenericEventComparer supplies the
 * ascending-priority order used by that rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Generic.Events.Background;
using VideoOS.Generic.Events.Resources2;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Generic.Events.Admin;
using VideoOS.Platform.Messaging;

namespace VideoOS.Generic.Events
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    public class GenericEventsDefinition : PluginDefinition
    {
        /// <summary>
        /// Each image is set by the static constructor only if its resource stream exists, so
        /// either one can stay null; _treeNodeImage goes to the admin tree node and
        /// _topTreeNodeImage is returned as Icon.
        /// </summary>
        private static Image _treeNodeImage;
        private static Image _topTreeNodeImage;
        internal static Guid GenericEventsPluginId = new Guid("ff9de88e-45f2-4b1e-a551-30ad84e25102");
        internal static Guid GenericEventsToolsOptionsPluginId = new Guid("2DCC9D9D-688E-468D-AF6F-C2A9ACD623FE");
        internal static Guid GenericEventsKind = new Guid("d4d19c01-03f2-4ac6-9d2b-5356b5de62f1");
        internal static Guid GenericEventsBackgroundPlugin = new Guid("fc8c123b-9f4d-4dc7-a459-151c127e7a5b");
        public static string ReceiveIndication = "GenericEvents.ReceiveIndication";
        public static string MatchIndication = "GenericEvents.MatchIndication";
        public static string DataSourceChangeIndication = "GenericEvents.DataSourcesChanged";
        public static string ShadowIdKey = "ShadowId";

        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<string> _messageIdStrings = new List<string>();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();
        private UserControl _treeNodeInofUserControl;
        /// <summary>
        /// Cached definitions shared by all instances; null means reload on the next read of
        /// DefinedEvents. Every read and write goes through _definedEventsGuard, so a reset from
        /// the change handler cannot interleave with a rebuild.
        /// </summary>
        private static List<GenericEvent> _definedEvents;
        private static object _definedEventsGuard = new object();
        /// <summary>
        /// Token returned by RegisterReceiver in Init and handed back to UnRegisterReceiver in
        /// Close.
        /// </summary>
        private object _eventDefinitionsChangedHandler;

        static GenericEventsDefinition()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string nameSpace = myAssembly.GetName().Name;
            // GetManifestResourceStream returns null for an unknown resource name, in which case
            // the image field stays null instead of an exception being thrown.
            Stream imageStream = myAssembly.GetManifestResourceStream(nameSpace + ".Resources.GenericEvents.png");
            if (imageStream != null)
                _treeNodeImage = Image.FromStream(imageStream);
            Stream topImageStream = myAssembly.GetManifestResourceStream(nameSpace + ".Resources.GenericEvents.png");
            if (topImageStream != null)
                _topTreeNodeImage = Image.FromStream(topImageStream);

            DataSourceEntries.Reset();
        }
        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }
        public static List<GenericEvent> DefinedEvents
        {
            get
            {
                lock (_definedEventsGuard)
                {
                    // Lazy rebuild: only a null cache triggers a read of all item configurations
                    // of GenericEventsKind; otherwise the same list object is returned to every
                    // caller.
                    if (_definedEvents == null)
                    {
                        Trace.WriteLine("MiGV: Reloading generic event definitions");
                        var itemConfigurations = Configuration.Instance.GetItemConfigurations(
                            GenericEventsPluginId, null, GenericEventsKind);
                        _definedEvents = new List<GenericEvent>();
                        _definedEvents.Clear();
                        foreach (var itemConfiguration in itemConfigurations)
                        {
                            // Disabled configurations are left out, so disabling an item drops it
                            // from the list at the next reload.
                            if (itemConfiguration.Enabled)
                            {
                                // A missing RegularExpression falls back to the fixed pattern
                                // shown, so a GenericEvent can still be built.
                                string regExprString = itemConfiguration.Properties.ContainsKey("RegularExpression") ? itemConfiguration.Properties["RegularExpression"] : "^INTERNAL ERROR$";
                                string priorityString = itemConfiguration.Properties.ContainsKey("Priority") ? itemConfiguration.Properties["Priority"] : "1";
                                int priority = 1;
                                // A missing key yields "1" and priority 1; a present but
                                // non-numeric value such as "high" makes TryParse write 0, so that
                                // event sorts ahead of priority-1 events.
                                Int32.TryParse(priorityString, out priority);
                                Guid dataSourceGuid;

                                if (itemConfiguration.Properties.ContainsKey("DataSource"))
                                {
                                    // The Guid constructor throws on malformed text such as "abc",
                                    // which is mapped to DataSourceEntries.GuidCompatible, the
                                    // same value used when the key is absent.
                                    try
                                    {
                                        dataSourceGuid = new Guid(itemConfiguration.Properties["DataSource"]);
                                    }
                                    catch
                                    {
                                        dataSourceGuid = DataSourceEntries.GuidCompatible;
                                    }
                                }
                                else
                                {
                                    dataSourceGuid = DataSourceEntries.GuidCompatible;
                                }
                                _definedEvents.Add(new GenericEvent(itemConfiguration.Name, regExprString, priority, dataSourceGuid));
                            }
                        }
                        // Sorts by ascending priority; List.Sort is not stable, so events with
                        // equal priority may end up in any relative order.
                        GenericEventComparer comparer = new GenericEventComparer();
                        _definedEvents.Sort(comparer);
                    }
                    return _definedEvents;
                }
            }
            // Assigning null is how a reload is requested; the lock keeps it from racing a rebuild
            // that is running in the getter.
            set { lock (_definedEventsGuard) _definedEvents = value; }
        }

        /// <summary>
        /// Receives every Server.ConfigurationChangedIndication registered in Init and reacts only
        /// to the two kinds below; other kinds, and messages with no RelatedFQID, are ignored. The
        /// handler always returns null.
        /// </summary>
        private object EventDefinitionsChangedHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender)
        {
            if (message.RelatedFQID != null)
            {
                Trace.WriteLine("MiGV: Configuration change: " + message.RelatedFQID.Kind.ToString());
                // Tools-options settings changed: each background plugin of the generic-events
                // type is closed and then initialised again, so it picks up the changed data
                // sources.
                if (message.RelatedFQID.Kind == GenericEventsToolsOptionsPluginId)
                {
                    foreach (BackgroundPlugin backgroundPlugin in BackgroundPlugins)
                    {
                        if (backgroundPlugin is VideoOS.Generic.Events.Background.GenericEventsBackgroundPlugin)
                        {
                            Trace.WriteLine("MiGV: Apply new data sources.");
                            VideoOS.Generic.Events.Background.GenericEventsBackgroundPlugin bp = (VideoOS.Generic.Events.Background.GenericEventsBackgroundPlugin)backgroundPlugin;
                            bp.Close();
                            bp.Init();
                        }
                    }
                }
                else if (message.RelatedFQID.Kind == GenericEventsKind)
                {
                    // Event definitions changed: dropping the cache defers the reload to the next
                    // DefinedEvents read instead of rebuilding here.
                    Trace.WriteLine("MiGV: Set flag to reload event definitions.");
                    DefinedEvents = null;
                }

            }
            return null;
        }

        public override void Init()
        {
            AdminPlacementHint = AdminPlacementHint.Root;
            // The returned token is kept so that Close can unregister the same receiver.
            _eventDefinitionsChangedHandler = EnvironmentManager.Instance.RegisterReceiver(EventDefinitionsChangedHandler, new MessageIdFilter("Server.ConfigurationChangedIndication"));

            // Outside the Smart Client the admin node is always added; inside it, only when
            // IsEventServerRegistered reports an event server, so ItemNodes may be empty.
            if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.SmartClient || IsEventServerRegistered())
            {
                ItemNode _mainItemNode = new ItemNode(GenericEventsKind,
                    Guid.Empty,
                    VideoOS.Generic.Events.Properties.Resources.GenericEvents_MiddleRootName,
                    _treeNodeImage,
                    VideoOS.Generic.Events.Properties.Resources.GenericEvents_LeftRootName,
                    _treeNodeImage,
                    Category.AlarmDefinition,
                    false,
                    VideoOS.Platform.Admin.ItemsAllowed.Many,
                    new GenericEventsItemManager(GenericEventsKind),
                    null);
                _mainItemNode.PlacementHint = PlacementHint.RulesEvents;
                _mainItemNode.PropertyHeading = VideoOS.Generic.Events.Properties.Resources.PropertyHeading;
                _itemNodes.Add(_mainItemNode);
            }

            // These registrations happen in every environment, whatever the outcome of the check
            // above.
            _backgroundPlugins.Add(new VideoOS.Generic.Events.Background.GenericEventsBackgroundPlugin());
            _toolsOptionsDialogPlugins.Add(new GenericEventsToolsOptionsDialogPlugin());
            _messageIdStrings.Add(ReceiveIndication);
            _messageIdStrings.Add(MatchIndication);
            _messageIdStrings.Add(DataSourceChangeIndication);
            // In the Smart Client a separate dialog-plugin instance reads the initial settings;
            // any exception from it is ignored, so Init still completes.
            if (VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                GenericEventsToolsOptionsDialogPlugin genericEventsToolsOptionsDialogPlugin = new GenericEventsToolsOptionsDialogPlugin();
                try
                {
                    genericEventsToolsOptionsDialogPlugin.ReadInitialSettings();
                }
                catch
                {
                    // nop, run time property settings for background process
                }
            }
        }
        /// <summary>
        /// Clears the item nodes and background plugins but leaves the tools-options plugins and
        /// message ids in their lists.
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_eventDefinitionsChangedHandler);
            _itemNodes.Clear();
            _backgroundPlugins.Clear();
        }
        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }
        public override List<SecurityAction> SecurityActions
        {
            get => _securityActions;
            set { }
        }

        public override Guid Id
        {
            get { return GenericEventsPluginId; }
        }
        public override Guid SharedNodeId
        {
            get { return System.Guid.Empty; }
        }
        public override string Name
        {
            get { return VideoOS.Generic.Events.Properties.Resources.GenericEvents_Title; }
        }
        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }
        public override string VersionString
        {
            get { return AssemblyInfo.DisplayVersion; }
        }
        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }
        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                // If this is a system monitor we hide the settings dialog if you have
                // no read permission at all.

                if (EnvironmentManager.Instance.CurrentSite != null && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                {
                    // allowed stays false when no item node grants read access, including when
                    // _itemNodes is empty, as after Close or in a Smart Client without an event
                    // server; the caller then gets a new empty list instead of the dialog plugins.
                    bool allowed = false;
                    if (_itemNodes != null)
                    {
                        foreach (var itemNode in _itemNodes)
                        {
                            if (VideoOS.Platform.Util.SecurityAccess.DifferentiatedAdministrationRights.IsReadAllowed(itemNode))
                            {
                                allowed = true;
                                break;
                            }
                        }

                        if (!allowed)
                        {
                            return new List<ToolsOptionsDialogPlugin>();
                        }
                    }
                }
                return _toolsOptionsDialogPlugins;
            }
        }
        public override UserControl GenerateUserControl()
        {
            _treeNodeInofUserControl = new HelpPage();
            return _treeNodeInofUserControl;
        }
        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }
        public override bool ExcludeFromAboutBox
        {
            get { return true; }
            set { }
        }
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }
        /// <summary>
        /// A new collection holding only the tools-options id is built on each read.
        /// </summary>
        public override Collection<Guid> CustomSettingsGuids => new Collection<Guid> { GenericEventsToolsOptionsPluginId };

        /// <summary>
        /// Returns true when no configuration instance exists and false when the lookup finds no
        /// usable registration. It retries only on CommunicationDRARIVELException and returns false
        /// after three such failures in a row; any other exception propagates to Init.
        /// </summary>
        private bool IsEventServerRegistered()
        {
            if (Configuration.Instance == null)
                return true;

            int retries = 3;
            while (retries > 0)
            {
                try
                {
                    // Determine whether there is an EventServer registered
                    var infos = Configuration.Instance.GetRegisteredServiceUriInfo(
                        new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"),
                        Configuration.Instance.ServerFQID.ServerId);
                    // Treated as not registered when the lookup yields nothing, when the first
                    // entry has no URIs, or when its service data contains the empty-version
                    // marker shown; only the first entry is inspected.
                    if (infos == null || infos.Count == 0 || infos[0].UriArray.Count == 0 ||
                        infos[0].ServiceData.Contains("<MapServer><Version /></MapServer>"))
                    {
                        return false;
                    }

                    // Good. An EventServer is register
                    return true;
                }
                catch (CommunicationDRARIVELException)
                {
                    // Server not contactable, try again
                    retries--;
                    continue;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Orders events by ascending Priority, with null before any event; for example, priorities 3,
    /// 1, 2 sort to 1, 2, 3, and two events with priority 2 compare equal.
    /// </summary>
    internal class GenericEventComparer : IComparer<GenericEvent>
    {
        public Int32 Compare(GenericEvent a, GenericEvent b)
        {
            // Null is the smallest
            if (a == null && b == null)
            {
                return 0;
            }
            else if (a == null && b != null)
            {
                return -1;
            }
            else if (a != null && b == null)
            {
                return 1;
            }

            if (a.Priority == b.Priority)
                return 0;
            else if (a.Priority > b.Priority)
                return 1;
            else
                return -1;
        }
    }
}
