using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.ProcessingServer.Plugin.Admin.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.ProcessingServer.Plugin.Admin
{
    /// <summary>
    /// Plug-in entry point: the processing-server tab that the Management Client shows for each
    /// camera. The topic subscriptions are kept in the plug-in's options under
    /// <see cref="s_processingServerOptionsDialogId"/>.
    /// </summary>
    public class ProcessingServerDefinition : PluginDefinition
    {
        internal static readonly Guid s_processingServerPluginId = new Guid("6A8B1F2C-3D4E-4F50-9A61-B7C8D9E0F102");
        internal static readonly Guid s_processingServerTabPluginId = new Guid("6A8B1F2C-3D4E-4F50-9A61-B7C8D9E0F103");
        internal static readonly Guid s_processingServerOptionsDialogId = new Guid("6A8B1F2C-3D4E-4F50-9A61-B7C8D9E0F104");

        /// <summary>
        /// The tab's icon; the plug-in's picture is not in the tree, so it is a blank one.
        /// </summary>
        internal static Image ProcessingServerImage { get; } = new Bitmap(16, 16);

        private readonly List<TabPlugin> _tabPlugins = new List<TabPlugin>();

        public override Guid Id => s_processingServerPluginId;

        public override string Name => Constants.PluginName;

        public override Image Icon => ProcessingServerImage;

        /// <summary>
        /// One token dispatcher is shared by every tab the plug-in creates.
        /// </summary>
        public override void Init()
        {
            _tabPlugins.Add(new ProcessingServerTabPlugin(new TokenDispatcher()));
        }

        public override void Close()
        {
            _tabPlugins.Clear();
        }

        public override ICollection<TabPlugin> TabPlugins => _tabPlugins;
    }
}
