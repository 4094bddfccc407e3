using VideoOS.RemoteClient.AccessControl.UI.Dialogs;

using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.RemoteClient.AccessControl.UI
{
	/// <summary>
	/// Handles the event CustomItemSelected in MultipleSelectComboBoxControl and shows a dialog for selzecting
	/// custom operationable instances from the Access Control source.
	/// </summary>
	public class SelectAccessControlOperationableInstancesDialogController : DialogControllerBase
	{
		protected override void OnCustomItemSelected(CustomItemEventArgs e)
		{
			var selectedOperationableInstances = SelectAccessControlOperationableInstancesDialog.DoShowDialog(
				this.Binding as IEnumerable<AccessControlOperationableInstance>);

			// A cancelled or empty result leaves the current selection unchanged.
			if (selectedOperationableInstances != null && selectedOperationableInstances.Any())
			{
				this.SetCurrentValue(BindingProperty, selectedOperationableInstances.ToList().AsReadOnly());
			}
		}
	}
}
