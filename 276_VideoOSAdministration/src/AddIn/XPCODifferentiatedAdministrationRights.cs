using System;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Overrides <see cref="DifferentiatedAdministrationRights"/> to use the Common Policy Objects Security Implementation
    /// </summary>
    public class XPCODifferentiatedAdministrationRights : DifferentiatedAdministrationRights
    {
        /// <summary>
        /// Gets whether the user is allowed to perform a read operation over the corresponding itemNode
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public override bool IsReadAllowed(ItemNode itemNode)
        {
            // Passes no plugin, so the decision rests only on the root item node's namespace.
            return DRARIVELAdminRights.IsViewAllowed(null, itemNode);
        }

        /// <summary>
        /// Gets whether the user is allowed to perform a create operation over the corresponding itemNode
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public override bool IsCreateAllowed(ItemNode itemNode)
        {
            return DRARIVELAdminRights.IsCreateAllowed(null, itemNode);
        }

        /// <summary>
        /// Gets whether the user is allowed to perform a delete operation over the corresponding itemNode
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public override bool IsDeleteAllowed(ItemNode itemNode)
        {
            return DRARIVELAdminRights.IsDeleteAllowed(null, itemNode);
        }

        /// <summary>
        /// Gets whether the user is allowed to perform a edit operation over the corresponding itemNode
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public override bool IsEditAllowed(ItemNode itemNode)
        {
            return DRARIVELAdminRights.IsEditAllowed(null, itemNode);
        }

        /// <summary>
        /// Occurs when you are not authorized to perform an operation
        /// </summary>
        public event EventHandler ShowMissingPermissionDialogEvent;

        /// <summary>
        /// Shows a message indicating that the current user is not allowed to perform the action
        /// </summary>
        public override void ShowNotAllowedDialog()
        {
            // A subscriber replaces the base dialog entirely. The base dialog is shown only when
            // no one has subscribed.
            if (ShowMissingPermissionDialogEvent != null)
            {
                ShowMissingPermissionDialogEvent(this, new EventArgs());
            }
            else
            {
                base.ShowNotAllowedDialog();
            }
        }
    }
}
