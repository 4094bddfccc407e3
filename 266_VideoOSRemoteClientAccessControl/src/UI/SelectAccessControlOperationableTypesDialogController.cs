using VideoOS.RemoteClient.AccessControl.UI.Dialogs;

using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.UI
{
	/// <summary>
	/// Handles the event CustomItemSelected in MultipleSelectComboBoxControl and shows a dialog for selzecting
	/// custom operationable types from the Access Control source.
	/// </summary>
	public class SelectAccessControlOperationableTypesDialogController : DialogControllerBase
	{
		protected override void OnCustomItemSelected(CustomItemEventArgs e)
		{
			// The cast throws if Binding holds a non-null value of another type.
			var selectedOperationableTypes = SelectAccessControlTypesDialog.DoShowDialog(
				Strings.CUSTOM_OPERATIONABLE_TYPES_PICKER_TITLE,
				typeof (AccessControlOperationableType),
				(IEnumerable<Guid>)this.Binding);

			// An empty selection is ignored, so at least one type always stays selected once one
			// is set.
			if (selectedOperationableTypes != null && selectedOperationableTypes.Any())
			{
				this.SetCurrentValue(BindingProperty, selectedOperationableTypes.ToList().AsReadOnly());
			}
		}
	}
}
