using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.ClientPlugin.WorkspaceViewItem;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;

namespace VideoOS.Transact.ClientPlugin
{
    /// <summary>
    /// Plugin object that will be recreated every time the plugin is used
    /// </summary>
    public class TransactWorkspacePlugin : WorkSpacePlugin
    {
        /// <summary>
        /// Tokens returned by RegisterReceiver, kept so Close can unregister every receiver added
        /// in Init.
        /// </summary>
        private List<object> _messageRegistrationObjects = new List<object>();

        private readonly TransactSourceItemManager _itemManager;
        private readonly ITransactQueryClient _queryClient;
        private readonly IAuditLogger _auditLogger;

        private bool _workSpaceSelected;

        public TransactWorkspacePlugin(TransactSourceItemManager itemManager, ITransactQueryClient queryClient, IAuditLogger auditLogger)
        {
            _itemManager = itemManager;
            _queryClient = queryClient;
            _auditLogger = auditLogger;
        }

        public override Guid Id => Common.Constants.TransactWorkspacePluginId;

        public override string Name => Resources.OemResources.TransactProductNamePlain;

        public override bool IsSetupStateSupported => false;

        public override void Init()
        {
            // Properties are loaded before the layout is built, so the view item plugin is
            // inserted into a loaded configuration.
            LoadProperties(true);

            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                     new MessageReceiver(ShownWorkspaceChangedReceiver),
                     new MessageIdFilter(MessageId.SmartClient.ShownWorkSpaceChangedIndication)
                 ));

            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                             new MessageReceiver(WorkspaceStateChangedReceiver),
                             new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication)
                         ));

            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                             new MessageReceiver(SelectedViewChangedReceiver),
                             new MessageIdFilter("SmartClient.SelectedViewChangedIndication")
                         ));

            // ViewAndLayoutItem object is the object that the content of the layout is stored and persisted in.

            // Layout determines the size and position of the ViewItems (or view cells). It is stored as a
            // list of rectangles based on an ideal layout size of 1000 x 1000.
            // x and y are 0 to 1000 and width and height determines the size of each item
            // In the code below a layout is created with a single item filling the whole area.
            var layout = new List<Rectangle>();
            // One cell covers the whole 1000 x 1000 layout, so the transaction view item fills the
            // workspace.
            layout.Add(new Rectangle(0, 0, 1000, 1000));
            ViewAndLayoutItem.Layout = layout.ToArray();

            // The name is displayed as localized text label underneath the workspace icon.
            ViewAndLayoutItem.Name = Name;

            // Index 0 is the only cell in the layout above. The view item shares this plugin's
            // item manager, query client and audit logger.
            ViewAndLayoutItem.InsertViewItemPlugin(
                     0,
                     new TransactWorkspaceViewItemPlugin(_itemManager, _queryClient, _auditLogger),
                     new Dictionary<string, string>());
        }

        public override void Close()
        {
            // Loop through and unregister all messageReceivers
            foreach (object o in _messageRegistrationObjects)
                EnvironmentManager.Instance.UnRegisterReceiver(o);
            // Clearing prevents a second Close from unregistering the same tokens again.
            _messageRegistrationObjects.Clear();
        }

        /// <summary>
        /// Called when the created user controls have been instantiated successfully. The property
        ///  change can be adapted in order to e.g. resize text according to the number of items assigned,
        /// and the changed properties.
        /// </summary>
        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);
        }

        /// <summary>
        /// If the workspace is opened, WorkSpaceNotification object is set to null to stop notifications during opening.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="related"></param>
        private object ShownWorkspaceChangedReceiver(Message message, FQID sender, FQID related)
        {
            /* This sets the Notification object to null if the currently shown has the same id as this plugin. This is
             * used to avoid notifications during opening of the workspace. It also checks if it is shown.
             */
            if (message.Data is Item && ((Item)message.Data).FQID.ObjectId == Id)
            {
                // This flag gates WorkspaceStateChangedReceiver. It is true only while this
                // workspace is the shown one.
                _workSpaceSelected = true;
                Notification = null;
            }
            else
            {
                _workSpaceSelected = false;
            }
            return null; //need to return, for the framework to work
        }

        private object WorkspaceStateChangedReceiver(Message message, FQID sender, FQID related)
        {
            if (_workSpaceSelected)
            {
                // The state is read and cast but not used further, so a payload that is not a
                // WorkSpaceState throws here only while this workspace is selected.
                WorkSpaceState wss = (WorkSpaceState)message.Data;
            }
            return null; //need to return, for the framework to work
        }

        /// <summary>
        /// Compares the selected view with the view of this workspace.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="related"></param>
        private object SelectedViewChangedReceiver(Message message, FQID sender, FQID related)
        {
            // Payloads that are not Items are ignored. The comparison result below is discarded.
            var currviewitem = message.Data as Item;
            if (currviewitem != null)
                _ = (currviewitem.FQID.ObjectId == ViewAndLayoutItem.FQID.ObjectId);

            return null; //need to return, for the framework to work
        }
    }
}
