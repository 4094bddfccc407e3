using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Transact.Common.Licensing;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Transact PluginDefinition, base class for the Transact plugins
    /// </summary>
    public abstract class TransactPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Set in Init and cleared in Close, so it is null before Init and after Close.
        /// </summary>
        protected LicenseManager LicenseManager { get; private set; }
        private readonly Image _transactImage;
        private readonly List<ItemNode> _itemNodes = new List<ItemNode>();

        /// <summary>
        /// Initializes the Transact plugin instance
        /// </summary>
        protected TransactPluginDefinition()
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            var resourceBase = thisAssembly.GetName().Name;
            // The icon is loaded in the constructor, so a missing embedded resource makes
            // construction fail.
            _transactImage = Image.FromStream(thisAssembly.GetManifestResourceStream(resourceBase + ".Resources.Transact_node_management_client_16x16.png"));
        }

        /// <summary>
        /// Initializes the Transact plugin instance
        /// </summary>
        public override void Init()
        {
            base.Init();
            // The license manager is created after base initialization, and only here.
            LicenseManager = new LicenseManager();
        }

        /// <summary>
        /// Close the Transact plugin instance
        /// </summary>
        public override void Close()
        {
            // Nodes are cleared before the license manager is disposed, so no node remains tied to
            // a disposed manager.
            _itemNodes.Clear();
            if (LicenseManager != null)
            {
                LicenseManager.Dispose();
                LicenseManager = null;
            }
            base.Close();
        }

        /// <summary>
        /// Gets the Plugin ID
        /// 
        /// The PluginId must be unique and identical to the generated GUID in the VideoOS.Transact.Common.Constants class. 
        /// </summary>
        public override Guid Id => Constants.TransactPluginId;

        /// <summary>
        /// Get plugin image
        /// </summary>
        public override Image Icon => _transactImage;

        /// <summary>
        /// Returns the live list, so derived plugins add their nodes to it and Close empties it.
        /// </summary>
        public override List<ItemNode> ItemNodes => _itemNodes;
    }
}
