using System;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport.Converters
{
	/// <summary>
	/// Wraps an <see cref="IActionLocalized">IActionLocalized</see> interface to a <see cref="IValueConverter">IValueConvert</see>.
	/// </summary>
	public class ActionLocalizedConverter : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			IAction val = (IAction)value;

			string nameSpace = string.Empty;

			// DRARIVEL Plug-in do not expose their actions as IActionLocalized.
			// DRARIVEL Plug-in actions group name need to added to be fetched.
			if (val is DRARIVELClientAction)
			{
				// Unlike Assign in the settings view model, this prefix leaves out the root group
				// name.
				nameSpace += val.Group.FullDisplayNameWithoutRootGroup;
			}

			// The dot is added only when a prefix exists, so non-plugin actions show just their
			// name.
			if (nameSpace != string.Empty)
			{
				nameSpace += ".";
			}

			ActionBase aData = val as ActionBase;
			if (aData != null)
			{
				nameSpace += aData.LocalizedDisplayName;
			}
			else
			{
				// Actions that are not ActionBase fall back to their plain DisplayName.
				nameSpace += val.DisplayName;
			}

			return nameSpace;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
