/*
 * Turns MatchListItemType values into localized text through resource keys of the form
 * "MatchListItemTypeDescription_" plus the enum member name. The markup extension yields one
 * anonymous item per enum member, holding its integer value and text, suitable as a list source.
 * The value converter maps a single value the same way, gives an empty string for null, and
 * supports one direction only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Converters
{
    public class MatchListItemTypeEnumToTextConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IEnumerable<object> enumValues = Enum.GetValues(typeof(MatchListItemType)).Cast<object>();
            // For the member LicensePlate the key is "MatchListItemTypeDescription_LicensePlate";
            // a key missing from the resources makes ResourceManager.GetString return null for
            // that item's text.
            return enumValues.Select(e => new { enumId = (int)e, enumText = Strings.ResourceManager.GetString($"MatchListItemTypeDescription_{e}", CultureInfo.CurrentCulture) });
        }
    }

    public class MatchListItemTypeToTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // For an enum value ToString gives the member name, so the key matches the one built
            // by the markup extension above.
            string enumText = value.ToString();
            
            return Strings.ResourceManager.GetString($"MatchListItemTypeDescription_{enumText}", CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
