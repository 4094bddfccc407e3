/*
 * Passes values to the view unchanged. On the way back it reduces typed text to an opacity
 * percentage string of at most two digits, or exactly "100". The result stays a string, not a
 * number.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    public class TextOpacityConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var strValue = value as string;
            var builder = new StringBuilder();
            
            // Keeps only characters that have a Unicode numeric value, so "7a5%" becomes "75";
            // null or whitespace input yields an empty string.
            if(!String.IsNullOrWhiteSpace(strValue))
            {
                foreach (var ch in strValue)
                {
                    if(Char.GetNumericValue(ch) != -1)
                    {
                        builder.Append(ch);
                    }
                }
            }

            var result = builder.ToString();
            
            // Longer results are cut to "100" when they start with it and to their first two
            // digits otherwise: "1000" gives "100" and "250" gives "25".
            if (result.Length > 2)
            {
                result = result.Substring(0, 3) == "100"
                    ? result.Substring(0, 3)
                    : result.Substring(0, 2);
            }

            return result;
        }
    }
}
