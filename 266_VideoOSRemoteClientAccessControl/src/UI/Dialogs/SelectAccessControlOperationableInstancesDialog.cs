using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.RemoteClient.AccessControl.UI.Dialogs
{
    /// <summary>
    /// Picks units among the enabled units of the client's systems (or among the given choices).
    /// </summary>
    public static class SelectAccessControlOperationableInstancesDialog
    {
        /// <summary>
        /// Returns the picked units, or null when cancelled.
        /// </summary>
        public static IEnumerable<AccessControlOperationableInstance> DoShowDialog(IEnumerable<AccessControlOperationableInstance> selected,
            IEnumerable<AccessControlOperationableInstance> choices = null, string title = null)
        {
            choices = choices ?? AccessControlManagerCore.Instance.GetAccessControlElements(typeof(AccessControlUnit))
                .OfType<AccessControlOperationableInstance>().Where(unit => unit.Enabled);
            var selectedIds = new HashSet<System.Guid>((selected ?? Enumerable.Empty<AccessControlOperationableInstance>()).Select(unit => unit.Id));
            var model = new SelectionModel<AccessControlOperationableInstance>(choices, unit => unit.Name, unit => selectedIds.Contains(unit.Id));
            return SelectionDialog.Show(title ?? Resources.Strings.OTHER_MENU_ITEM, model) ? model.SelectedItems : null;
        }
    }
}
