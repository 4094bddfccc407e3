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
	/// custom events from the Access Control source..
	/// </summary>
	public class SelectAccessControlEventsDialogController : DialogControllerBase
	{
		protected override void OnCustomItemSelected(CustomItemEventArgs e)
		{
			// A Binding that is not a Guid sequence reaches the dialog as null.
			var selectedEvents = SelectAccessControlTypesDialog.DoShowDialog(
				Strings.CUSTOM_EVENTS_PICKER_TITLE,
				typeof (AccessControlEventType),
				this.Binding as IEnumerable<Guid>);

			// Null means cancel and keeps the old value; an empty result is stored, which clears
			// the selection.
			if (selectedEvents != null)
			{
				this.SetCurrentValue(BindingProperty, selectedEvents.ToList().AsReadOnly());
			}
		}
	}
}
