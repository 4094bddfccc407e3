/*
 * Maps a page's special action to the forward button caption, and maps the caption back. None and
 * Retry both show Next, while Move and Update each get their own caption. ConvertBack recognizes
 * only the Next and Move captions, so Update and Retry do not round-trip.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.Wizards.Common.View;

namespace VideoOS.Administration.WpfControls.Wizards
{
	[ValueConversion(typeof(PageSpecialAction), typeof(string))]
	internal class NextPageActionToAccessibleStringValueConverter : IValueConverter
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
				// Retry changes the backward button instead, as in the previous-page converter, so
				// the forward button keeps the Next caption.
				case PageSpecialAction.Retry:
					return Resources.Wizard_Button_Next;

				case PageSpecialAction.Move:
					return Resources.Wizard_Button_Move;

				case PageSpecialAction.Update:
					return Resources.Wizard_Button_Update;
			}

			// Unlisted enum values also get the Next caption.
			return Resources.Wizard_Button_Next;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			
			if (value == null || value.GetType() != typeof (string))
			{
					throw new ArgumentException("Invalid value", "value");
			}

			var text = (string) value;
			
			if(string.CompareOrdinal(text, Resources.Wizard_Button_Next) == 0)
			{
				// Next maps to None, so Retry converted and then converted back returns None.
				return PageSpecialAction.None;
			}
			
			if(string.CompareOrdinal(text, Resources.Wizard_Button_Move) == 0)
			{
				return PageSpecialAction.Move;
			}

			// The Update caption, or any other text, ends here and throws.
			throw new ArgumentOutOfRangeException("value");
		}
	}
}
