/*
 * Maps a page's special action to the backward button caption, and maps the caption back. Retry
 * shows the Retry caption, and every other listed action shows Previous. ConvertBack turns
 * Previous into None, so Move and Update come back as None.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.Wizards.Common.View;

namespace VideoOS.Administration.WpfControls.Wizards
{
	[ValueConversion(typeof(PageSpecialAction), typeof(string))]
	internal class PreviousPageActionToAccessibleStringValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || value.GetType() != typeof(PageSpecialAction))
			{
				throw new ArgumentException("Invalid value", "value");
			}

			var actionType = (PageSpecialAction) value;

			switch (actionType)
			{
				case PageSpecialAction.None:
				case PageSpecialAction.Move:
				case PageSpecialAction.Update:
					return Resources.Wizard_Button_Previous;

				case PageSpecialAction.Retry:
					return Resources.Wizard_Button_Retry;
			}

			// Unlisted enum values also get the Previous caption.
			return Resources.Wizard_Button_Previous;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			
			if (value == null || value.GetType() != typeof (string))
			{
					throw new ArgumentException("Invalid value", "value");
			}

			var text = (string) value;

			if(string.CompareOrdinal(text, Resources.Wizard_Button_Previous) == 0)
			{
				return PageSpecialAction.None;
			}

			if (string.CompareOrdinal(text, Resources.Wizard_Button_Retry) == 0)
			{
				return PageSpecialAction.Retry;
			}

			// Any text other than the Previous and Retry captions throws.
			throw new ArgumentOutOfRangeException("value");
		}
	}
}
