using System;
using System.Drawing;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.ClientPlugin.Resources;
using Constants = VideoOS.Transact.Common.Constants;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    /// <summary>
    /// TransactViewItemPlugin class.
    /// </summary>
    public class TransactViewItemPlugin : ViewItemPlugin
    {
        #region Variables
        /// <summary>
        /// Shared by every view item manager this plugin creates.
        /// </summary>
        TransactSourceItemManager _itemManager;
        private readonly Image _transactImage;
        private readonly ReceiptViewModelFactory _receiptViewModelFactory;
        #endregion Variables
        
        /// <summary>
        /// TransactViewItemPlugin
        /// </summary>
        public TransactViewItemPlugin(TransactSourceItemManager itemManager, ReceiptViewModelFactory receiptViewModelFactory)
        {
            _itemManager = itemManager;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resName = assembly.GetName().Name;
            // The icon is an embedded resource named after the assembly. If it is missing, the
            // stream is null and Image.FromStream throws, so the plugin cannot be constructed.
            _transactImage = Image.FromStream(assembly.GetManifestResourceStream(resName + ".Resources.Transact_smart_client_single_16x16.png"));
            _receiptViewModelFactory = receiptViewModelFactory;
        }

        /// <summary>
        /// The ID of this ViewItemPlugin.
        /// </summary>
        public override Guid Id { get { return Constants.TransactViewItemPluginId; } }

        /// <summary>
        /// The icon to be used in views system.
        /// </summary>
        public override System.Drawing.Image Icon { get { return _transactImage; } }

        /// <summary>
        /// The name of the ViewItemPlugin. This name will appear in the list of elements in the
        /// views system.
        /// </summary>
        public override string Name { get { return OemResources.TransactProductNamePlain; } }

        /// <summary>
        /// If true the item is not shown in Smart Client Setup view
        /// </summary>
        public override bool HideSetupItem { get { return false; } }

        /// <summary>
        /// This method is called by the environment to get the ViewItemManager which is the item that will
        /// envelop the UserControl that is going to be displayed in the Views.
        /// </summary>
        /// <returns>The ViewItemManager instance to use</returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            // Each view item gets its own manager, sharing the source manager and the receipt
            // factory.
            return new TransactViewItemManager(_itemManager, _receiptViewModelFactory);
        }

        /// <summary>
        /// Nothing to set up at plugin level.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// This method is called when the view is being closed. Any cleanup must be performed
        /// </summary>
        public override void Close()
        {
        }
    }
}
