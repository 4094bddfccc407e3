/*
 * Renders an activity-log description stored as JSON into display text. Convert deserializes the
 * JSON into a LocalizableDescriptionWrapper and passes it to Localize. When the key carries the
 * translation prefix, Localize looks up a localized resource and fills its placeholders with typed
 * parameter values; otherwise it uses the key as literal text. It then appends each child entry on
 * a new line, localized recursively. Null or empty input is returned unchanged, and ConvertBack is
 * not supported.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Base;
using VideoOS.IM.Common.GlobalDefinitions.Localization;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Plugin.Service.Strategies;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    public class LocalizableDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Static, so every converter instance shares one localization strategy.
        /// </summary>
        private static readonly ResourceFileLocalizationStrategy LocalizationStrategy = new ResourceFileLocalizationStrategy();
        /// <summary>
        /// Shared date formatter, used so that DateTime parameters look the same as other dates.
        /// </summary>
        private static readonly Converter_Date2FormatedText DateTimeConverter = new Converter_Date2FormatedText();
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var incidentActivityLogNonLocalizedDescription = value as string;
            if (string.IsNullOrEmpty(incidentActivityLogNonLocalizedDescription))
            {
                return incidentActivityLogNonLocalizedDescription;
            }

            // Malformed JSON makes Newtonsoft.Json throw here, and the exception reaches the
            // binding.
            var incidentActivityLogsDescriptionWrapper = JsonConvert.DeserializeObject<LocalizableDescriptionWrapper>(incidentActivityLogNonLocalizedDescription);
            return Localize(incidentActivityLogsDescriptionWrapper);
        }

        private static string Localize(LocalizableDescriptionWrapper incidentActivityLogsDescriptionWrapper)
        {
            StringBuilder incidentActivityLogsDescriptionBuiler;
            // Keys without the translation prefix are shown verbatim, with no parameter
            // substitution.
            if (incidentActivityLogsDescriptionWrapper.Key.StartsWith(Common.GlobalDefinitions.Utilities.Constants.Translations.TranslationPrefix))
            {
                var localizedMessage = LocalizationStrategy.GetLocalizedResource(incidentActivityLogsDescriptionWrapper.Key);
                foreach (var logParameter in incidentActivityLogsDescriptionWrapper.Parameters)
                {
                    //Special handling in case we are dealing with nullable parameters
                    var type = Nullable.GetUnderlyingType(logParameter.Type);
                    // The string value is parsed into the parameter's declared type with invariant
                    // culture. For Nullable<T> the underlying T is used, because ChangeType cannot
                    // target a nullable type. A null or empty value skips parsing.
                    var value = string.IsNullOrEmpty(logParameter.Value) ? logParameter.Value : System.Convert.ChangeType(logParameter.Value, type ?? logParameter.Type, CultureInfo.InvariantCulture);

                    if (value is DateTime)
                    {
                        DateTime dateIntUtcDateTime = (DateTime)value;
                        // DateTime values are treated as UTC, shifted to local time and formatted
                        // for the current UI culture.
                        value = DateTimeConverter.Convert(dateIntUtcDateTime.ConvertUtcToLocalTime(), typeof(string), null, CultureInfo.CurrentCulture);
                    }

                    var localizedParameterValue = value?.ToString();

                    if (string.IsNullOrEmpty(localizedParameterValue))
                    {
                        // An empty or null parameter appears as the localized EmptyValue text
                        // instead of vanishing from the sentence.
                        localizedParameterValue = VideoOS.IM.Plugin.Localization.Resources.Strings.EmptyValue;
                    }

                    // Replaces every "{Key}" token, e.g. a parameter keyed "User" fills "{User}";
                    // tokens with no matching parameter stay in the text.
                    localizedMessage = localizedMessage.Replace("{" + logParameter.Key + "}", localizedParameterValue);
                }
                incidentActivityLogsDescriptionBuiler = new StringBuilder(localizedMessage);
            }
            else
            {
                incidentActivityLogsDescriptionBuiler = new StringBuilder(incidentActivityLogsDescriptionWrapper.Key);
            }

            // Each child is localized by the same method and placed on its own line, so nesting
            // depth sets the recursion depth.
            foreach (var childEntry in incidentActivityLogsDescriptionWrapper.ChildEntries)
            {
                incidentActivityLogsDescriptionBuiler = incidentActivityLogsDescriptionBuiler.AppendLine();
                incidentActivityLogsDescriptionBuiler = incidentActivityLogsDescriptionBuiler.Append(Localize(childEntry));
            }
            return incidentActivityLogsDescriptionBuiler.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
