/*
 * Registers the transaction features with the client. Init sets up licensing and adds a source
 * item node. It then builds either a query client and audit logger (online) or an offline file
 * manager (offline mode). These objects are passed into the view item, workspace and toolbar
 * plugins, which are added only when the license is valid and at least one source item exists. The
 * four plugin lists are returned by the matching properties and emptied in Close.
 * GenerateExportManager reuses the objects created in Init, so it depends on Init having run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.ClientPlugin.DataAccess;
using VideoOS.Transact.ClientPlugin.Export;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.ClientPlugin.ViewItem;
using VideoOS.Transact.ClientPlugin.WorkspaceViewItem;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;

namespace VideoOS.Transact.ClientPlugin
{
    public class TransactClientPluginDefinition : TransactPluginDefinition
    {
        public override string Name => OemResources.TransactProductName;

        public override string SharedNodeName => OemResources.TransactProductNamePlain;

        public override string Manufacturer => OemResources.Manufacturer;

        private readonly List<ViewItemToolbarPlugin> _viewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();
        private readonly List<ViewItemPlugin> _viewItemPlugins = new List<ViewItemPlugin>();
        private readonly List<WorkSpaceToolbarPlugin> _workspaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();
        private readonly List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();

        internal static string SetViewItemFontSize = "TransactClientPlugin.SetViewItemFontSize";
        internal static string ToolbarCreated = "TransactClientPlugin.ToolbarCreated";

        private VideoOS.Platform.Transact.Services.Client.ITransactQueryClient _queryClient;
        private OfflineFileManager _importManager;
        private IAuditLogger _auditLogger;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Init()
        {
            base.Init();
            LicenseManager.Init(true);

            // One item manager is shared by the source node and every plugin created below. It is
            // built after LicenseManager.Init so that it receives an initialized license manager.
            var transactSourceItemManager = new TransactSourceItemManager(LicenseManager);
            ItemNodes.Add(
                    new TransactSourceItemNode(transactSourceItemManager, Resources.Strings.SourceItemNodeSingleName, Resources.Strings.SourceItemNodeMultipleName, new List<SecurityAction>())
                );

            var transactPluginsReady = false;

            try
            {
                transactPluginsReady = true;
            }
            catch
            {
                transactPluginsReady = false;
            }

            if (transactPluginsReady)
            {
                try
                {
                    // The two modes fill different fields. Online leaves _importManager null, and
                    // offline leaves _queryClient and _auditLogger null. Consumers below receive
                    // whichever objects exist.
                    if (!EnvironmentManager.Instance.SmartClientInOfflineMode)
                    {
                        _queryClient = new TransactQueryClient(EnvironmentManager.Instance.MasterSite.ServerId);
                        _auditLogger = new AuditLogger(LogManager.GetLogger("TransactClient"), EnvironmentManager.Instance.MasterSite.ServerId.ServerHostname);
                    }
                    else
                        _importManager = new OfflineFileManager(Path.Combine(EnvironmentManager.Instance.SmartClientOfflineDirectory, OemResources.TransactProductNamePlain));

                    // If the license is invalid or there are no source items, all plugin lists
                    // stay empty, so the client offers no transaction views or toolbar.
                    if (LicenseManager.IsLicenseValid &&
                            transactSourceItemManager.GetItems().Any())
                    {
                        // The workspace and its view item query the server live through the query
                        // client and audit logger, so they are added only when online.
                        if (!EnvironmentManager.Instance.SmartClientInOfflineMode)
                        {
                            _viewItemPlugins.Add(new TransactWorkspaceViewItemPlugin(transactSourceItemManager, _queryClient, _auditLogger));
                            _workSpacePlugins.Add(new TransactWorkspacePlugin(transactSourceItemManager, _queryClient, _auditLogger));
                        }

                        // The receipt view model factory receives both the query client and the
                        // import manager, one of which is null depending on the mode.
                        _viewItemPlugins.Add(new TransactViewItemPlugin(transactSourceItemManager, new ReceiptViewModelFactory(_queryClient, _importManager)));
                        _viewItemToolbarPlugins.Add(new ChangeFontViewItemToolbarPlugin());
                    }
                }
                catch (VideoOS.Platform.Transact.Services.Exceptions.TransactServiceException ex)
                {
                    EnvironmentManager.Instance.Log(true, "TransactClientPluginDefinition", "Error occurred during initialization of transaction plugins: " + ex.Message);
                }
            }
        }

        public override void Close()
        {
            // Dropping the plugin instances before base.Close leaves the lists empty if the client
            // asks for them again after shutdown.
            _viewItemPlugins.Clear();
            _viewItemToolbarPlugins.Clear();
            _workSpacePlugins.Clear();
            _workspaceToolbarPlugins.Clear();
            base.Close();
        }

        public override Guid SharedNodeId => Guid.Empty;


        public override string VersionString => AssemblyInfo.DisplayVersion;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins => _workspaceToolbarPlugins;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<WorkSpacePlugin> WorkSpacePlugins => _workSpacePlugins;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ViewItemPlugin> ViewItemPlugins => _viewItemPlugins;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ViewItemToolbarPlugin> ViewItemToolbarPlugins => _viewItemToolbarPlugins;

        /// <summary>
        /// The getter always reports true, and the setter discards assignments, so the plugin stays
        /// out of the about box.
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            get => true;
            set { }
        }

        public override bool IncludeInExport => true;

        /// <summary>
        /// Offline exports read from the local offline file store. Online exports read historic
        /// data through the query client created in Init. The mode is checked at the time of the
        /// call.
        /// </summary>
        public override ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            return EnvironmentManager.Instance.SmartClientInOfflineMode ?
                (ExportManager)new TransactExportManager(exportParameters, _importManager) :
                new TransactExportManager(exportParameters, new OnlineMultisourceHistoricDataAccess(_queryClient));
        }
    }
}
