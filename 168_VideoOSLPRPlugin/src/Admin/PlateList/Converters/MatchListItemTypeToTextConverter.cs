/*
 * One-way converter from a MatchListItemType value to its description text in the string
 * resources; a null value gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.LPR.Plugin.Admin.PlateList.Converters
{
    public class MatchListItemTypeToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var enumValue = value.ToString();
            // For an enum the key uses the member name, e.g. MatchListItemTypeDescription_Alias; a
            // missing resource yields null.
            return Resources.Strings.ResourceManager.GetString("MatchListItemTypeDescription_" + enumValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
