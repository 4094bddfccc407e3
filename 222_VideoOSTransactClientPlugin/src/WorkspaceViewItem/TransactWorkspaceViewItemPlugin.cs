/*
 * Registers the Transact workspace as a Smart Client view item plugin with a fixed id, the plain
 * product name, no icon and the Setup entry hidden. Each GenerateViewItemManager call creates a
 * new manager. Every manager shares the item manager, query client and audit logger passed to the
 * constructor. Init and Close do nothing.
 */
using System;
using System.Drawing;
using VideoOS.Platform.Client;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;
using VideoOS.Transact.ClientPlugin.Resources;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    public class TransactWorkspaceViewItemPlugin : ViewItemPlugin
    {
        private readonly TransactSourceItemManager _itemManager;
        private readonly ITransactQueryClient _queryClient;
        private readonly IAuditLogger _auditLogger;

        public TransactWorkspaceViewItemPlugin(TransactSourceItemManager itemManager, ITransactQueryClient queryClient, IAuditLogger auditLogger)
        {
            _itemManager = itemManager;
            _queryClient = queryClient;
            _auditLogger = auditLogger;
        }

        public override Guid Id
        {
            get { return Constants.TransactWorkspaceViewItemPluginId; }
        }

        public override Image Icon
        {
            get { return null; }
        }

        public override string Name
        {
            get { return OemResources.TransactProductNamePlain; }
        }

        public override bool HideSetupItem
        {
            get
            {
                // Return true to hide the 'Setup' item displayed nextto the item in the 'Add Items' dialog.
                return true;
            }
        }

        /// <summary>
        /// Each call returns a fresh manager, but all of them share the same three dependencies.
        /// </summary>
        public override ViewItemManager GenerateViewItemManager()
        {
            return new TransactWorkspaceViewItemManager(_itemManager, _queryClient, _auditLogger);
        }

        public override void Init()
        {
        }

        public override void Close()
        {
        }
    }
}
