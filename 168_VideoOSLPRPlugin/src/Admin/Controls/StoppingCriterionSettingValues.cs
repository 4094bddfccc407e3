/*
 * Builds, once at type initialization, the slider entries for each stopping-criterion and
 * text-height setting from the allowed value lists of AllowedConfigurationValues, each keyed by
 * its raw value and given a display name. The read-only lists feed the settings sliders, and the
 * GetBestPossible methods snap an arbitrary value to an allowed one and return the matching entry
 * from the dictionary. Because each slider list is built from that dictionary's Values, the
 * returned entry is the very instance held in the list the slider shows. A raw value of -1 is
 * special-cased per setting, either as a no-limit label or as an extreme of the scale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Static field initializers run in textual order, so this class depends on the order of its
    /// fields.
    /// </summary>
    internal static class StoppingCriterionSettingValues
    {
        /// <summary>
        /// Must stay above the dictionaries, because every Initialize method below reads it; moved
        /// lower, it would still be null when they run.
        /// </summary>
        private static readonly AllowedConfigurationValues AllowedConfigurationValues = new AllowedConfigurationValues();

        /// <summary>
        /// Keys are exact raw values, so a float lookup succeeds only on an exact match.
        /// ToDictionary throws ArgumentException if an allowed list holds the same value twice.
        /// </summary>
        private static readonly Dictionary<float, SettingsSliderValue> Framerates = InitializeFrameRates();
        private static readonly Dictionary<int, SettingsSliderValue> TimeLimits = InitializeTimeLimits();
        private static readonly Dictionary<int, SettingsSliderValue> MaxPlates = InitializeMaxPlates();
        private static readonly Dictionary<float, SettingsSliderValue> MinConfidences = InitializeMinConfidence();
        private static readonly Dictionary<float, SettingsSliderValue> RejectConfidences = InitializeRejectConfidence();
        private static readonly Dictionary<float, SettingsSliderValue> TextHeights = InitializeCharacterHeights(); 

        /// <summary>
        /// Must stay below the dictionaries they are built from; declared earlier, they would read
        /// null dictionaries.
        /// </summary>
        private static readonly ReadOnlyCollection<SettingsSliderValue> FrameRateSliderValues = InitializeFrameRateSliderValues();
        private static readonly ReadOnlyCollection<SettingsSliderValue> TimeLimitSliderValues = InitializeTimeLimitSliderValues();
        private static readonly ReadOnlyCollection<SettingsSliderValue> MaxPlateSliderValues = InitializeMaxPlateSliderValues();
        private static readonly ReadOnlyCollection<SettingsSliderValue> MinConfidenceSliderValues = InitializeMinConfidenceSliderValues();
        private static readonly ReadOnlyCollection<SettingsSliderValue> RejectConfidenceSliderValues = InitializeRejectConfidenceSliderValues();
        /// <summary>
        /// This one list backs both the minimum and the maximum text height sliders, so those two
        /// sliders share the same entry instances.
        /// </summary>
        private static readonly ReadOnlyCollection<SettingsSliderValue> TextHeightSliderValues = InitializeTextHeightSliderValues();

        /// <summary>
        /// Gets a read-only collection of all available FrameRate setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> FrameRateSettingsSliderValues { get { return FrameRateSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available TimeLimit setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> TimeLimitSettingsSliderValues { get { return TimeLimitSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available MaxPlates setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> MaxPlatesSettingsSliderValues { get { return MaxPlateSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available MinConfidence setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> MinConfidenceSettingsSliderValues { get { return MinConfidenceSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available RejectConfidence setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> RejectConfidenceSettingsSliderValues { get { return RejectConfidenceSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available MinTextHeight setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> MinTextHeightSettingsSliderValues { get { return TextHeightSliderValues; } }

        /// <summary>
        /// Gets a read-only collection of all available MaxTextHeight setting slider values.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> MaxTextHeightSettingsSliderValues { get { return TextHeightSliderValues; } }

        #region GetMinTextHeightValue

        /// <summary>
        /// Min and max text height snap through the same character-height rule and return entries
        /// from the same dictionary.
        /// </summary>
        public static SettingsSliderValue GetBestPossibleMinTextHeightValue(float value)
        {
            float bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleCharacterHeightValue(value);
            // The indexer throws KeyNotFoundException unless the snapped value is exactly one of
            // the keys built from AllowedCharacterHeights.
            return TextHeights[bestpossiblevalue];
        }

        #endregion

        #region GetMaxTextHeightValue

        public static SettingsSliderValue GetBestPossibleMaxTextHeightValue(float value)
        {
            float bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleCharacterHeightValue(value);
            return TextHeights[bestpossiblevalue];
        }
        #endregion

        #region GetFrameRateValue

        public static SettingsSliderValue GetBestPossibleFrameRateValue(float value)
        {
            float bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleFrameRateValue(value);
            // Returns the list's own instance, so the settings control can find it with IndexOf
            // when it compares the two confidence sliders.
            return Framerates[bestpossiblevalue];
        }

        #endregion

        #region GetTimeLimitValue

        public static SettingsSliderValue GetBestPossibleTimeLimitValue(int value)
        {
            int bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleTimeLimitValue(value);
            return TimeLimits[bestpossiblevalue];
        }

        #endregion

        #region GetMaxPlatesValue

        public static SettingsSliderValue GetBestPossibleMaxPlatesValue(int value)
        {
            int bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleMaxPlatesValue(value);
            return MaxPlates[bestpossiblevalue];
        }

        #endregion

        #region GetMinConfidenceValue

        public static SettingsSliderValue GetBestPossibleMinConfidenceValue(float value)
        {
            float bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleMinConfidenceValue(value);
            return MinConfidences[bestpossiblevalue];
        }

        #endregion

        #region GetRejectConfidenceValue

        public static SettingsSliderValue GetBestPossibleRejectConfidenceValue(float value)
        {
            float bestpossiblevalue = AllowedConfigurationValues.GetBestPossibleRejectConfidenceValue(value);
            return RejectConfidences[bestpossiblevalue];
        }

        #endregion
  
        /// <summary>
        /// The display name is the fraction shown as a percentage, for example 0.5 gives "50",
        /// formatted with the current culture.
        /// </summary>
        private static Dictionary<float, SettingsSliderValue> InitializeCharacterHeights()
        {
            var allowedCharacterHeights = AllowedConfigurationValues.AllowedCharacterHeights;
            return allowedCharacterHeights.ToDictionary(value => value, 
                                                        value => new SettingsSliderValue { Value = value, DisplayName = string.Format(CultureInfo.CurrentCulture, "{0}", (value * 100))});
        }

         private static ReadOnlyCollection<SettingsSliderValue> InitializeTextHeightSliderValues()
        {
            // Unsorted: slider order follows the enumeration order of the dictionary's values.
            return new ReadOnlyCollection<SettingsSliderValue>(TextHeights.Values.ToList());
        }

        #region Reject Confidence

        /// <summary>
        /// Here -1 is labelled "0", the low end of the reject scale, and every other value is shown
        /// times 100.
        /// </summary>
        private static Dictionary<float, SettingsSliderValue> InitializeRejectConfidence()
        {
            var allowedRejectConf = AllowedConfigurationValues.AllowedRejectConfidence;
            return allowedRejectConf.ToDictionary(value => value, 
                                                       value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? "0" : string.Format(CultureInfo.CurrentCulture, "{0}", (value * 100))});
        }

        private static ReadOnlyCollection<SettingsSliderValue> InitializeRejectConfidenceSliderValues()
        {
            // Sorts -1 as if it were 0, so it leads the scale. For keys -1, 0.3 and 0.5 the order
            // is -1, 0.3, 0.5. OrderBy is stable, so -1 keeps its source position if it ties with
            // a real 0. The settings control uses positions in this list to index the minimum
            // confidence list, so the two lists are treated as aligned.
            return new ReadOnlyCollection<SettingsSliderValue>(RejectConfidences.Values.OrderBy(slider => slider.Value.Equals(-1f) ? 0f : (float)slider.Value).ToList());
        }

        #endregion

        #region MinConfidence

        private static Dictionary<float, SettingsSliderValue> InitializeMinConfidence()
        {
            var allowedMinConfidence = AllowedConfigurationValues.AllowedMinimumConfidence;
            // Opposite of reject confidence: here -1 is labelled "100", the top of the scale.
            return allowedMinConfidence.ToDictionary(value => value,
                                                      value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? "100" : string.Format(CultureInfo.CurrentCulture, "{0}", (value * 100)) });
        }

        private static ReadOnlyCollection<SettingsSliderValue> InitializeMinConfidenceSliderValues()
        {
            // Sorts -1 as 100, which places it after every fractional value. For keys -1, 0.5 and
            // 0.9 the order is 0.5, 0.9, -1.
            return new ReadOnlyCollection<SettingsSliderValue>(MinConfidences.Values.OrderBy(slider => slider.Value.Equals(-1f) ? 100f : (float)slider.Value).ToList());
        }

        #endregion

        #region Max Plates
        private static Dictionary<int, SettingsSliderValue> InitializeMaxPlates()
        {
            var allowedMaxPlates = AllowedConfigurationValues.AllowedMaxPlates;
            // Maps -1 to the localized no-limit label and shows other counts as they are.
            return allowedMaxPlates.ToDictionary(value => value, 
                                                      value => new SettingsSliderValue { Value = value, DisplayName = value == -1 ? Strings.StoppingCriterionSettingValueNoLimit : string.Format(CultureInfo.CurrentCulture, "{0}",value)});
        }

        private static ReadOnlyCollection<SettingsSliderValue> InitializeMaxPlateSliderValues()
        {
            // Unsorted, like the other unordered lists, so a -1 entry appears wherever the
            // dictionary enumerates it.
            return new ReadOnlyCollection<SettingsSliderValue>(MaxPlates.Values.ToList());
        }
        #endregion

        #region Time Limits
        private static Dictionary<int, SettingsSliderValue> InitializeTimeLimits()
        {
            var allowedTimeLimits = AllowedConfigurationValues.AllowedTimeLimits;
            // Values are shown divided by 1000, so 2500 is displayed as 2.5, using the current
            // culture's decimal separator. -1 gets the no-limit label.
            return allowedTimeLimits.ToDictionary(value => value, 
                                                        value => new SettingsSliderValue { Value = value, DisplayName = value == -1 ? Strings.StoppingCriterionSettingValueNoLimit : string.Format(CultureInfo.CurrentCulture, "{0}", (value / 1000.0))});
        }

        private static ReadOnlyCollection<SettingsSliderValue> InitializeTimeLimitSliderValues()
        {
            return new ReadOnlyCollection<SettingsSliderValue>(TimeLimits.Values.ToList());
        }
        #endregion

        #region FrameRates
        private static Dictionary<float, SettingsSliderValue> InitializeFrameRates()
        {
            var allowedFrameRates = AllowedConfigurationValues.AllowedFrameRates;
            // Maps -1 to the no-limit label. Other rates are shown as they are, with no percentage
            // scaling.
            return allowedFrameRates.ToDictionary(value => value, 
                                                       value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? Strings.StoppingCriterionSettingValueNoLimit : string.Format(CultureInfo.CurrentCulture, "{0}", value)});
        }

        private static ReadOnlyCollection<SettingsSliderValue> InitializeFrameRateSliderValues()
        {
            // Entries appear in the dictionary's enumeration order, so a -1 entry is not moved to
            // either end of the slider.
            return new ReadOnlyCollection<SettingsSliderValue>(Framerates.Values.ToList());
        }
        #endregion
    }
}
