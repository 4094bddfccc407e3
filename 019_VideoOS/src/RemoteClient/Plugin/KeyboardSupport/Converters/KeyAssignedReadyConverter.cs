using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport.Converters
{
	/// <summary>
	/// Enable Assign button when pressed keys aren't the same as None.
	/// </summary>
	internal class KeyAssignedReadyConverter : IMultiValueConverter
	{
		#region IMultiValueConverter

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both bindings must be present. Any other count leaves the Assign button disabled.
			if (values.Length == 2)
			{
				var isKeySelected = (bool)values[0];	// Whether a key is selected
				// Index -1 means the ComboBox has no selection, so the button stays disabled until
				// both a key and an item are chosen.
				var index = (int)values[1];	// selectedIndex from ComboBox is -1 if null

				return isKeySelected && index != -1;
			}

			return false;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
