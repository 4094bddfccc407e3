using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.RemoteClient.AccessControl.UI.Dialogs
{
    /// <summary>
    /// Picks access control elements of one type (event types, unit types, state types) among those
    /// of the client's systems.
    /// </summary>
    public static class SelectAccessControlTypesDialog
    {
        /// <summary>
        /// Returns the ids of the picked elements, or null when cancelled.
        /// </summary>
        public static IEnumerable<Guid> DoShowDialog(string title, Type accessControlElementType, IEnumerable<Guid> selectedIds)
        {
            return DoShowDialog(title, AccessControlManagerCore.Instance.GetAccessControlElements(accessControlElementType), selectedIds);
        }

        internal static IEnumerable<Guid> DoShowDialog(string title, IEnumerable<AccessControlElement> choices, IEnumerable<Guid> selectedIds)
        {
            var model = CreateModel(choices, selectedIds);
            return SelectionDialog.Show(title, model) ? model.SelectedItems.Select(element => element.Id).ToList() : null;
        }

        internal static SelectionModel<AccessControlElement> CreateModel(IEnumerable<AccessControlElement> choices, IEnumerable<Guid> selectedIds)
        {
            var selected = new HashSet<Guid>(selectedIds ?? Enumerable.Empty<Guid>());
            return new SelectionModel<AccessControlElement>(choices, element => element.Name, element => selected.Contains(element.Id));
        }
    }
}
