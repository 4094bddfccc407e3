/*
 * Turns a non-localized additional-field name that ends in digits, such as "Text3", into a
 * localized label carrying the same number, for one-way WPF bindings. Convert finds the single
 * template key that the input starts with and reads the trailing digits with a regex. It then puts
 * those digits in place of the placeholder in that key's localized template. ConvertBack leaves
 * the bound source untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using VideoOS.IM.Plugin.Localization.Resources;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    /// <summary>
    /// Map to localized columns names and add the number from the non localized name
    /// eg.AsText1 => Text 1
    /// </summary>
    class AdditionalFieldsConfigLookupConverter : IValueConverter
    {
        /// <summary>
        /// Marker placed in every template and swapped for the digits, so any occurrence of this
        /// text inside a localized string would also be replaced.
        /// </summary>
        private string NumberPlaceHolder = "##number##";

        /// <summary>
        /// Expression-bodied, so each access builds a new dictionary and re-reads the Strings
        /// resources; Convert reads it twice per call.
        /// </summary>
        private IReadOnlyDictionary<string, string> AdditionalFieldsConfigMapLabels => new Dictionary<string, string>
        {
            {"Whole Number", $"{Strings.WholeNumber} {NumberPlaceHolder}" },
            {"Text", $"{Strings.Text} {NumberPlaceHolder}" },
            {"Check Box (True/False)", $"{Strings.Checkbox} {NumberPlaceHolder}" },
            {"Decimal", $"{Strings.DecimalNumber} {NumberPlaceHolder}" },
            {"Date/Time", $"{Strings.DateAndTime} {NumberPlaceHolder}" },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nonLocalisedAdditionalFieldsConfig = ((string)value);
            // Keys are matched by prefix, e.g. "Decimal2" matches only "Decimal"; Single throws
            // InvalidOperationException when no key, or more than one key, is a prefix of the
            // input.
            var nonLocalisedAdditionalFieldsConfigWithoutNumber = AdditionalFieldsConfigMapLabels.Keys.Single(x => nonLocalisedAdditionalFieldsConfig.StartsWith(x));
            var number = GetNumberFromAdditionalFieldsConfig(nonLocalisedAdditionalFieldsConfig);
            // The key came from this same key set, so the lookup succeeds.
            AdditionalFieldsConfigMapLabels.TryGetValue(nonLocalisedAdditionalFieldsConfigWithoutNumber, out string localizedAdditionalFieldsConfig);
            // Example: "Whole Number12" selects the template "<WholeNumber> ##number##" and the
            // number "12", giving "<WholeNumber> 12".
            return localizedAdditionalFieldsConfig.Replace(NumberPlaceHolder, number);
        }

        internal string GetNumberFromAdditionalFieldsConfig(string additionalFieldsConfig)
        {
            var groupName = "number";
            // The pattern "(?<number>\d+)$" captures only the digit run at the very end: "Text12"
            // yields "12", while "Text" or "12Text" fail and throw below.
            var regex = new Regex(string.Format(CultureInfo.InvariantCulture, @"(?<{0}>\d+)$", groupName));

            Match match = regex.Match(additionalFieldsConfig);
            if (match.Success == false)
            {
                throw new ArgumentException($"The AdditionalFieldsConfig's name is not properly set. It must end with a number.", nameof(additionalFieldsConfig));
            }
            return match.Groups[groupName].Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing tells WPF to skip the update, so the label never writes back to
            // the source.
            return Binding.DoNothing;
        }
    }
}
