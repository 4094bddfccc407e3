using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.UI.Common.WPF
{
	/// <summary>
	/// Adds the callbacks the customize screens need on top of the base set.
	/// </summary>
	public interface IFunctorCollectionExtended : IFunctorCollectionBase
	{
		/// <summary>
		/// Returns null when the dialog gives no choice; the setup control then keeps the entity it
		/// already had.
		/// </summary>
		IFunctionObject<IConfigurableEntity, IPickerChoice> ShowPicker { get; set; } // only for Customize Dashboard
		IFunctionObject<System.Windows.Window> ShowCenteredDialog { get; set; } // only for Customize Dashboard
		IFunctionObject ShowRuleDialog { get; set; } // only for Customize Dashboard
		IFunctionObject ConfigurationChanged { get; set; } // only for Customize Dashboard
		IFunctionObject<bool/*user confirmed selection*/> ShowSaveDialogAction { get; set; } // only for Customize Dashboard
		IFunctionObject ShowWarningAction { get; set; }
		
		// extract device and group (node) guids from xml strings found in PickerChoice objects from VideoOS.Platform
		IFunctionObject<string, Guid[]> GetDeviceGuids { get; set; }
		IFunctionObject<string, Guid[]> GetGroupGuids { get; set; }

		/// <summary>
		/// Returns the entities matching the request's categories and filters, used both to fill
		/// the combo and to resolve an edited tile.
		/// </summary>
		IFunctionObject<ConfigurableEntityRequest, IEnumerable<IConfigurableEntity>> GetConfigurableEntities { get; set; }
	}
}
