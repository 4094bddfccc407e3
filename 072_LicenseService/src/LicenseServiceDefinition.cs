/*
 * Registers the plugin with the platform. It supplies the plugin's id, name, version and icon, and
 * it creates the one background plugin that hosts and maintains the license service. The static
 * constructor loads the fixed Guids and the embedded images once, so every instance and the
 * background classes read the same values. Init adds the background plugin and Close removes it.
 * The other plugin lists stay empty, and the admin user control is a blank one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Background;
using VideoOS.Platform.Admin;
using System.IO;
using System.Reflection;
using LicenseService.Background;

namespace LicenseService
{
	/// <summary>
	/// Description of LicenseServiceDefinition.
	/// </summary>
	public class LicenseServiceDefinition : PluginDefinition
	{
		/// <summary>
		/// Init fills this list and Close empties it. BackgroundPlugins returns this same list
		/// object.
		/// </summary>
		private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private List<string> _messageIdStrings = new List<string>();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();

        /// <summary>
        /// These ids are fixed in the static constructor. The background plugin returns
        /// LicenseServiceBackgroundPlugin as its own Id.
        /// </summary>
        internal static Guid LicenseServicePluginId;
        internal static Guid LicenseServiceKind;
        internal static Guid LicenseServiceBackgroundPlugin;

        /// <summary>
        /// This is null when the embedded LicenseService.bmp resource is missing.
        /// </summary>
        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        private static System.Drawing.Image _treeNodeImage;
        private static System.Drawing.Image _topTreeNodeImage;

        static LicenseServiceDefinition()
        {
            LicenseServicePluginId = new Guid("18b21528-34d6-467a-a5d4-7772dfc742e0");

            LicenseServiceKind = new Guid("7a6de15e-a867-41e8-98fb-adaef0d0e191");

            LicenseServiceBackgroundPlugin = new Guid("72e98a62-ba14-4909-95dd-c8d7b4cfba9b");

            // Load image
            Assembly a = Assembly.GetExecutingAssembly();

            // Manifest resource names are built here from the assembly short name and the folder
            // path. For example, a short name of LicenseService gives
            // LicenseService.Resources.Server.png.
            string assemblyShortName = a.GetName().Name;

            Stream s = a.GetManifestResourceStream(assemblyShortName + ".Resources.LicenseService.bmp");
            // A missing resource gives a null stream, which leaves the image null instead of
            // throwing.
            if (s != null)
            {
                _treeNodeImage = Image.FromStream(s);
            }

            Stream s2 = a.GetManifestResourceStream(assemblyShortName + ".Resources.Server.png");
            if (s2 != null)
            {
                _topTreeNodeImage = Image.FromStream(s2);
            }
        }

        /// <summary>
        /// Create all relevant managers (children) to this plugin.
        /// </summary>
        public override void Init()
        {
            // Each call adds a new background plugin instance to the list.
            _backgroundPlugins.Add(new LicenseServiceBackgroundPlugin());
        }

        /// <summary>
        /// Cleanly close all created managers. <see cref="Init"/>
        /// </summary>
        public override void Close()
        {
            // Clearing only drops the references. It does not call Close on the removed plugin.
            _backgroundPlugins.Clear();
        }

        /// <summary>
        /// List of MessageIds used in this plugin definition.
        /// </summary>
        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }

        /// <summary>
        /// Return the SecurityActions for this PluginDefinition.
        /// Has to be unchangable after the first call, since then they are product setup permanently.
        /// </summary>
        public override List<SecurityAction> SecurityActions
        {
            get 
            {
                // This always returns the same empty list, and the setter below ignores
                // assignments, so the security actions never change after the first read.
                return _securityActions;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the id for this <see cref="PluginDefinition"/>.
        /// </summary>
        public override Guid Id
        {
            get { return LicenseServicePluginId; }
        }

        /// <summary>
        /// PluginDefinitions and StateComponents (ClientFramework) can be connected to the same treenode in the Admin/Client
        /// </summary>
        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets the name of this <see cref="PluginDefinition"/>.
        /// </summary>
        public override string Name
        {
            get { return "LicenseService"; }
        }

        /// <summary>
        /// Gets the plugin manufacturer name.
        /// </summary>
        public override string Manufacturer
        {
            get { return "Internal DRARIVEL Component"; }
        }

        /// <summary>
        /// Gets the version of this <see cref="PluginDefinition"/>.
        /// </summary>
        public override string VersionString
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// Gets the icon used for this <see cref="PluginDefinition"/>.
        /// The icon is presented in the Client
        /// </summary>
        public override System.Drawing.Image Icon
        {
            // This is null when the embedded Server.png resource is missing.
            get { return _topTreeNodeImage; }
        }
        /// <summary>
        /// Return the item nodes to be used as the plugin main node in the management client
        /// All the top level plugin nodes must be returned at this time
        /// .. add child nodes in AdminPlugin.Init()
        /// </summary>
        public override List<ItemNode> ItemNodes
        {
            get
            {
                return _itemNodes;
            }
        }
        /// <summary>
        /// Returns an empty UserControl.
        /// </summary>
        public override UserControl GenerateUserControl()
        {
            // Each call returns a new empty control, and no state is kept between calls.
            UserControl u = new UserControl();
            return u;
        }
        /// <summary>
        /// Indicates how GenerateUserControl will work when Admin is running in a multi server configuration
        /// true => only one UserControl will be injected, but it will receive ServerId change notifications
        ///     Use this setting when GenerateUserControl creates a  view easy to adjust to a new serverId selection.
        /// false => A new UserControl will be injected every time a new Serverid node is selected
        ///     Use this setting when GenerateUserControl creates a windows form view & no support is provided for changing the loaded configuration.
        /// </summary>
        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        #region Environment.ManagementClient
        /// <summary>
        /// return the list of Client View Item Plugins, that extend the Client Framework
        /// </summary>
        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                return _viewItemPlugin;
            }
        }
        /// <summary>
        /// return list of Options Plugins that merge into the Client Framework menu
        /// </summary>
        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get
            {
                return _optionsDialogPlugins;
            }
        }
        /// <summary>
        /// Return list of Client SidePanelPlugins
        /// </summary>
        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get
            {
                return _sidePanelPlugins;
            }
        }
        #endregion

        #region Environment.Configuration
        /// <summary>
        /// Return list of BackgroundPlugin that should run in the background
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            // This is the same list Init fills, so the background plugin appears here only after
            // Init has run.
            get
            {
                return _backgroundPlugins;
            }
        }
        #endregion
	}
}
