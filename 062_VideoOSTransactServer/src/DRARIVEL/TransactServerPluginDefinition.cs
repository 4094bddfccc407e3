using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Transact;
using VideoOS.Transact.Common;
using VideoOS.Transact.Server.Resources;

namespace VideoOS.Transact.Server.DRARIVEL
{
    /// <summary>
    /// Export this class in order for VideoOS to find this definition when a plugin is requested
    /// </summary>
    public class TransactServerPluginDefinition : TransactPluginDefinition
    {
        /// <summary>
        /// Specifies the version for file version this plugin installation conforms to.
        /// Shown in the Management Application Product Manager as installed plugins
        /// </summary>
        public override string VersionString => AssemblyInfo.DisplayVersion;

        /// <summary>
        /// The name of the plugin to display in the Product Manager tree
        /// </summary>
        public override string Name => OemResources.TransactProductName;

        /// <summary>
        /// The name of the plugin node to display in the client
        /// </summary>
        public override string SharedNodeName => OemResources.TransactProductNamePlain;

        /// <summary>
        /// The manufacturer for this product
        /// </summary>
        public override string Manufacturer => OemResources.Manufacturer;

        /// <summary>
        /// Gets a list holding the background plugins supplied by this plugin
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Part of the base class")]
        public override List<BackgroundPlugin> BackgroundPlugins { get; } = new List<BackgroundPlugin>() { new TransactBackgroundPlugin() };

        /// <summary>
        /// Initializes the plugin
        /// </summary>
        public override void Init()
        {
            // Base initialization comes first, as the license manager and item node list used
            // below are provided by it.
            base.Init();
            // The license manager must be initialized before the source item manager that receives
            // it is created.
            LicenseManager.Init(false);

            var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The manifest resource name is built from the assembly name, so renaming the assembly
            // or moving the icon changes the lookup and leaves the stream null.
            string str = executingAssembly.GetName().Name;
            // Source nodes are added before definition nodes; the definition manager's event types
            // name the source kind as their only source.
            ItemNodes.Add(new TransactSourceItemNode(new TransactSourceItemManagerServer(LicenseManager))
            {
                MapIcon = new Icon(executingAssembly.GetManifestResourceStream(str + ".Resources.Transact.ico"))
            });

            // The definition node provides the event types and event group reported to the event
            // server.
            ItemNodes.Add(new TransactDefinitionItemNode(new TransactDefinitionItemManagerServer()));
        }

    }
}
