/*
 * Turns a wizard close action into the localized button caption for WPF bindings, and turns the
 * caption back into the action. Convert maps Close and Cancel to their resource strings.
 * ConvertBack matches text ordinally against those same two strings, so the round trip relies on
 * the two captions being different.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.Wizards.Common.View;

namespace VideoOS.Administration.WpfControls.Wizards
{
	[ValueConversion(typeof(WizardBaseViewModel.CloseActionType), typeof(string))]
	internal class CloseActionTypeToAccessibleStringValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only a boxed CloseActionType is accepted; null or a boxed integer throws
			// ArgumentException.
			if (value == null || value.GetType() != typeof (WizardBaseViewModel.CloseActionType))
			{
				throw new ArgumentException("Invalid value", "value");
			}

			var action = (WizardBaseViewModel.CloseActionType) value;

			switch (action)
			{
				case WizardBaseViewModel.CloseActionType.Close:
					return Resources.Wizard_Button_Close;
				case WizardBaseViewModel.CloseActionType.Cancel:
					return Resources.Wizard_Button_Cancel;
			}
		
			// An enum value other than Close or Cancel also gets the Close caption.
			return Resources.Wizard_Button_Close;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			
			if (value == null || value.GetType() != typeof (string))
			{
					throw new ArgumentException("Invalid value", "value");
			}

			var text = (string) value;

			// An ordinal comparison needs an exact match, so text that differs only in case falls
			// through to the throw below.
			if(string.CompareOrdinal(text, Resources.Wizard_Button_Close) == 0)
			{
				return WizardBaseViewModel.CloseActionType.Close;
			}

			if (string.CompareOrdinal(text, Resources.Wizard_Button_Cancel) == 0)
			{
				return WizardBaseViewModel.CloseActionType.Cancel;
			}

			throw new ArgumentOutOfRangeException("value");
		}
	}
}
