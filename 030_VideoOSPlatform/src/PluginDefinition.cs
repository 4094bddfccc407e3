using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Client.Hid;
using VideoOS.Platform.License;
using VideoOS.Platform.RuleAction;
using VideoOS.Platform.Search;

namespace VideoOS.Platform
{
    /// <summary>
    /// The base of every platform plug-in. A plug-in assembly holds one class derived from it; the host
    /// finds it (see <see cref="VideoOS.Platform.Util.PluginManager"/>), calls <see cref="Init"/> once
    /// and then asks it for the item kinds and the plug-ins it offers in each part of the host.
    /// Every list defaults to null: "this plug-in offers none".
    /// </summary>
    public abstract class PluginDefinition
    {
        /// <summary>Unique id of the plug-in.</summary>
        public abstract Guid Id { get; }

        /// <summary>Name of the plug-in.</summary>
        public abstract string Name { get; }

        /// <summary>Called once by the host after the plug-in is loaded.</summary>
        public virtual void Init() { }

        /// <summary>Called once by the host before it closes.</summary>
        public virtual void Close() { }

        /// <summary>The manufacturer of the plug-in.</summary>
        public virtual string Manufacturer { get { return ""; } }

        /// <summary>The version of the plug-in.</summary>
        public virtual string VersionString { get { return "1.0.0.0"; } }

        /// <summary>The icon of the plug-in.</summary>
        public virtual Image Icon { get { return null; } }

        /// <summary>True to leave the plug-in out of the host's About box.</summary>
        public virtual bool ExcludeFromAboutBox { get; set; }

        /// <summary>Id of a tree node shared by several plug-ins of one manufacturer.</summary>
        public virtual Guid SharedNodeId { get { return Guid.Empty; } }

        /// <summary>Name of the shared tree node.</summary>
        public virtual string SharedNodeName { get { return ""; } }

        /// <summary>Where the administration client places the plug-in's nodes.</summary>
        public virtual AdminPlacementHint AdminPlacementHint { get; set; } = AdminPlacementHint.Default;

        /// <summary>Name of the plug-in's tab in the role settings.</summary>
        public virtual string RolesTabName { get { return Name; } }

        /// <summary>True when the plug-in's user control fills the whole panel.</summary>
        public virtual bool UserControlFillEntirePanel { get { return false; } }

        /// <summary>True when the plug-in takes part in exports.</summary>
        public virtual bool IncludeInExport { get { return false; } }

        /// <summary>The item kinds (tree nodes) the plug-in defines.</summary>
        public virtual List<ItemNode> ItemNodes { get { return null; } }

        /// <summary>The security actions of the plug-in.</summary>
        public virtual List<SecurityAction> SecurityActions { get; set; }

        /// <summary>The message ids the plug-in sends or receives.</summary>
        public virtual List<string> PluginDefinedMessageIds { get { return null; } }

        /// <summary>Licenses the plug-in asks for.</summary>
        public virtual Collection<LicenseInformation> PluginLicenseRequest { get { return null; } }

        /// <summary>Ids of custom settings the plug-in stores.</summary>
        public virtual Collection<Guid> CustomSettingsGuids { get { return null; } }

        /// <summary>Background plug-ins.</summary>
        public virtual List<BackgroundPlugin> BackgroundPlugins { get { return null; } }

        /// <summary>View item plug-ins.</summary>
        public virtual List<ViewItemPlugin> ViewItemPlugins { get { return null; } }

        /// <summary>View item toolbar plug-ins.</summary>
        public virtual List<ViewItemToolbarPlugin> ViewItemToolbarPlugins { get { return null; } }

        /// <summary>Work space plug-ins.</summary>
        public virtual List<WorkSpacePlugin> WorkSpacePlugins { get { return null; } }

        /// <summary>Work space toolbar plug-ins.</summary>
        public virtual List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins { get { return null; } }

        /// <summary>Groups of work space toolbar plug-ins.</summary>
        public virtual List<WorkSpaceToolbarPluginGroup> WorkSpaceToolbarPluginGroups { get { return null; } }

        /// <summary>Side panel plug-ins.</summary>
        public virtual List<SidePanelPlugin> SidePanelPlugins { get { return null; } }

        /// <summary>Options dialog plug-ins of the client.</summary>
        public virtual List<OptionsDialogPlugin> OptionsDialogPlugins { get { return null; } }

        /// <summary>Tools-options dialog plug-ins of the administration client.</summary>
        public virtual List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins { get { return null; } }

        /// <summary>Settings panel plug-ins.</summary>
        public virtual Collection<SettingsPanelPlugin> SettingsPanelPlugins { get { return null; } }

        /// <summary>Tab plug-ins of the administration client.</summary>
        public virtual ICollection<TabPlugin> TabPlugins { get { return null; } }

        /// <summary>Login plug-ins.</summary>
        public virtual List<LoginPlugin> LoginPlugins { get { return null; } }

        /// <summary>HID plug-ins.</summary>
        public virtual List<HidPlugin> HidPlugins { get { return null; } }

        /// <summary>Client action groups.</summary>
        public virtual List<ClientActionGroup> ClientActionGroups { get { return null; } }

        /// <summary>View layouts the plug-in adds.</summary>
        public virtual List<ViewLayout> ViewLayouts { get { return null; } }

        /// <summary>Search agent plug-ins.</summary>
        public virtual IEnumerable<SearchAgentPlugin> SearchAgentPlugins { get { return null; } }

        /// <summary>Search provider plug-ins.</summary>
        public virtual IEnumerable<SearchProviderPlugin> SearchProviderPlugins { get { return null; } }

        /// <summary>Search user control plug-ins.</summary>
        public virtual IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins { get { return null; } }

        /// <summary>Search result user control plug-ins: the controls that show the plug-in's own search result types.</summary>
        public virtual IEnumerable<SearchResultUserControlsPlugin> SearchResultUserControlsPlugins { get { return null; } }

        /// <summary>Search toolbar plug-ins.</summary>
        public virtual List<SearchToolbarPlugin> SearchToolbarPlugins { get { return null; } }

        /// <summary>The rule action manager of the plug-in.</summary>
        public virtual ActionManager ActionManager { get { return null; } }

        /// <summary>True when the plug-in's export manager handles still image exports.</summary>
        public virtual bool ManageStillImageExport { get { return false; } }

        /// <summary>True when the plug-in's export manager handles movie clip exports.</summary>
        public virtual bool ManageMovieClipExport { get { return false; } }

        /// <summary>True when the plug-in's export manager handles database exports.</summary>
        public virtual bool ManageDatabaseExport { get { return false; } }

        /// <summary>Creates the export manager for an export, or null.</summary>
        public virtual ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            return null;
        }

        /// <summary>Creates the plug-in's top user control in the administration client, or null.</summary>
        public virtual UserControl GenerateUserControl()
        {
            return null;
        }

        /// <summary>Creates a WPF preview of an alarm or event of this plug-in, or null.</summary>
        public virtual System.Windows.Controls.UserControl GenerateAlarmPreviewWpfUserControl(object alarmOrEvent)
        {
            return null;
        }

        /// <summary>
        /// Shows the plug-in's help (the administration client's plug-in overview asks for it).
        /// </summary>
        /// <returns>False as default: the plug-in provides no help</returns>
        public virtual bool ShowHelp()
        {
            return false;
        }
    }
}
