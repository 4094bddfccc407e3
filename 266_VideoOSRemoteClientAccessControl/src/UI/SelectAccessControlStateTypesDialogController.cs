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
	/// custom state types from the Access Control source.
	/// </summary>
	public class SelectAccessControlStateTypesDialogController : DialogControllerBase
	{
		protected override void OnCustomItemSelected(CustomItemEventArgs e)
		{
			var selectedStateTypes = SelectAccessControlTypesDialog.DoShowDialog(
				Strings.CUSTOM_STATE_TYPES_PICKER_TITLE,
				typeof (AccessControlStateType),
				(IEnumerable<Guid>)this.Binding);

			// Unlike the unit-type picker, an empty result is stored and clears the state filter.
			if (selectedStateTypes != null)
			{
				this.SetCurrentValue(BindingProperty, selectedStateTypes.ToList().AsReadOnly());
			}
		}
	}
}
