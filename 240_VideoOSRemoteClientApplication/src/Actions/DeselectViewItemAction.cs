/*
 * Clears the view-item selection of the globally selected view selector, as a button action in the
 * Views group that is included in plugin export.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class DeselectViewItemAction : ActionBase, IButtonAction, IPluginExporter
    {
        public DeselectViewItemAction()
        {
        }

        #region ActionBase Members 

        public override Guid Id
        {
            get { return new Guid("7E0C4DA1-376F-4bf5-B83E-684A80FDF839"); }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("DeselectViewItem"); }
        }


        public override IActionGroup Group
        {
            // The group is added or looked up by the name "Views" on each read instead of through
            // a group property.
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        #endregion 
        /// <summary>
        /// Passes null as the item to select, asking the selector to leave no view item selected;
        /// the three flags are passed on to the selector as they stand.
        /// </summary>
        public void DeselectViewItem()
        {
            if (!IsReady)
                return;

            ((IViewSelector)GetGlobalViewSelection.SelectedViewSelector).RequestViewItemSelectionChange(null, false, false, true);
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
