using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.RuleAction;

namespace VideoOS.CUDAPlugin
{
    /// <summary>
    /// Plugin definition.
    /// </summary>
    public class CUDAPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// The plugin definition identifier.
        /// </summary>
        public static Guid PluginDefinitionId = new Guid("A4A339FD-A4A6-4DA7-88C9-5D07AAE61CCA");

        /// <summary>
        /// The plugin options identifier.
        /// </summary>
        public static Guid PluginOptionsId = new Guid("4D2859D2-90D9-4192-AFC3-3C435241AF0E");

        /// <summary>
        /// The plugin configuration identifier.
        /// </summary>
        public static Guid PluginConfigurationId = new Guid("1BC8154F-DDA9-4689-B679-B9F157FD9FC6");

        /// <summary>
        /// The plugin background identifier.
        /// </summary>
        public static Guid PluginBackgroundId = new Guid("DDB9F80F-06FB-430D-8851-DFE9A0322126");

        /// <summary>
        /// Action item ID used in PRIBEZO
        /// </summary>
        public static Guid ActionItemId = new Guid("8362CE62-45E9-4689-A2C7-494A307B018B");

        /// <summary>
        /// Action item Kind used in PRIBEZO
        /// </summary>
        public static Guid ActionItemKind = new Guid("A5E725C2-0F57-412A-A4A0-5AD1897CFB95");

        /// <summary>
        /// The options dialogs belonging to this plugin.
        /// </summary>
        private List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>
        {
            new CUDAOptionsDialogPlugin()
        };

        /// <summary>
        /// Constant Plugin Name
        /// </summary>
        public const string PluginName = "Customer dashboard plugin";

        /// <summary>
        /// Constant Version Name
        /// </summary>
        public const string PluginVersion = "0.0.1";

        /// <summary>
        /// The Id of this plugin as addon to the Administrator
        /// </summary>
        public override Guid Id => PluginDefinitionId;

        /// <summary>
        /// The name of this plugin. Will be visible in the client, e.g. as Actionname in the Administrators Rule/Action.
        /// </summary>
        public override string Name => PluginName;

        /// <summary>
        /// The version of this plugin. Shown in the client, e.g. in the Administration Tool->Help->About dialog.
        /// </summary>
        public override string VersionString => PluginVersion;

        /// <summary>
        /// The manufacturer of this plugin. Shown in the client, e.g. in the Administration Tool->Help->About dialog.
        /// </summary>
        public override string Manufacturer => "VideoOS plugin";

        /// <summary>
        /// The action that the event server's rules run, and the background plugin that forwards what it sends.
        /// </summary>
        private CUDAActionManager _actionManager;

        private List<BackgroundPlugin> _backgroundPlugins;

        /// <summary>
        /// Initializes the plugin
        /// </summary>
        public override void Init()
        {
            _actionManager = new CUDAActionManager();
            _backgroundPlugins = new List<BackgroundPlugin> { new CUDABackgroundPlugin(_actionManager) };
        }

        public override List<BackgroundPlugin> BackgroundPlugins => _backgroundPlugins;

        public override ActionManager ActionManager => _actionManager;

        /// <summary>
        /// A list of ToolsOptionsDialogAddon objects. One entry for each dialog to be added under Tools->Options.
        /// </summary>
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins => _toolsOptionsDialogPlugins;

        /// <summary>
        /// The icon of this PluginDefinition.
        /// </summary>
        public override Image Icon => null;

        /// <summary>
        /// Placement hint in the Administrator where this plugin would like to add it's own page.
        /// </summary>
        public override AdminPlacementHint AdminPlacementHint
        {
            // Always reports Root, whatever value was assigned through the setter.
            get => AdminPlacementHint.Root;
            // Assignments reach the base property, but the getter above never reads them back.
            set => base.AdminPlacementHint = value;
        }

        /// <summary>
        /// If this plugin should be excluded in the Help->About dialog box in the client or not.
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            // The plugin is always left out of the Help->About list.
            get => true;
            // Assignments are discarded, so the value true above cannot be changed.
            set { }
        }
    }
}
