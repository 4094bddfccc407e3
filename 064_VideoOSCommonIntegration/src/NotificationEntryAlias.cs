using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>Class providing alias keyword access and meta functionality</summary>
    public sealed class NotificationEntryAlias
    {
        #region CONST

        /// <summary>Definable alias keywords</summary>
        public const string TRIGGERTIME = "$TriggerTime$";
        /// <summary>Definable alias keywords</summary>
        public const string DEVICENAME = "$DeviceName$";
        /// <summary>Definable alias keywords</summary>
        public const string HARDWARENAME = "$HardwareName$";
        /// <summary>Definable alias keywords</summary>
        public const string RULENAME = "$RuleName$";
        /// <summary>Definable alias keywords</summary>
        public const string RECORDERNAME = "$RecorderName$";

        #endregion

        #region ENUM

        /// <summary>Alias type</summary>
        public enum AliasType
        {
            /// <summary>Trigger time</summary>
            TriggerTime = 0,
            /// <summary>Device name</summary>
            DeviceName,
            /// <summary>Hardware name</summary>
            HardwareName,
            /// <summary>Rule name</summary>
            RuleName,
            /// <summary>Recorder name</summary>
            RecorderName,
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>Default constructor</summary>
        private NotificationEntryAlias() { }

        #endregion

        #region PUBLIC METHODS

        /// <summary>Gets the invariant culture alias keyword</summary>
        /// <param name="alias">Alias type value to get keyword for.</param>
        /// <returns>Invariant culture alias keyword.</returns>
        public static string GetAliasAsInvariantCulture(AliasType alias)
        {
            switch (alias)
            {
                case AliasType.TriggerTime: return TRIGGERTIME;
                case AliasType.DeviceName: return DEVICENAME;
                case AliasType.HardwareName: return HARDWARENAME;
                case AliasType.RuleName: return RULENAME;
                case AliasType.RecorderName: return RECORDERNAME;
                // No defined member reaches this branch. An undefined value cast to AliasType
                // does.
                default: return string.Empty;
            }
        }
        /// <summary>Gets an alias keyword according to the specific locale</summary>
        /// <param name="alias">Alias type value to get keyword for.</param>
        /// <returns>Alias keyword from current locale.</returns>
        public static string GetAliasAsCurrentUICulture(AliasType alias)
        {
            switch (alias)
            {
                // The localized keyword depends on the current UI culture. Text converted under
                // one culture converts back correctly only under that same culture.
                case AliasType.TriggerTime: return AddAliasDelimitor(Properties.Resources.NotificationEntryAliasTriggerTime);
                case AliasType.DeviceName: return AddAliasDelimitor(Properties.Resources.NotificationEntryAliasDeviceName);
                case AliasType.HardwareName: return AddAliasDelimitor(Properties.Resources.NotificationEntryAliasHardwareName);
                case AliasType.RuleName: return AddAliasDelimitor(Properties.Resources.NotificationEntryAliasRuleName);
                case AliasType.RecorderName: return AddAliasDelimitor(Properties.Resources.NotificationEntryAliasRecorderName);
                default: return string.Empty;
            }
        }
        /// <summary>Convert a current locale alias based string to an invariant culture based string</summary>
        /// <param name="currentUICultureValue">Current UI culture alias based string.</param>
        /// <returns>Invariant culture alias based string.</returns>
        public static string ConvertToInvariantCulture(string currentUICultureValue)
        {
            string result = currentUICultureValue;
            // Replacements run one after another over the running result. Input must not be null,
            // because Replace is called on it directly.
            foreach ( AliasType aliasType in Enum.GetValues(typeof(AliasType)) )
            {
                result = result.Replace(GetAliasAsCurrentUICulture(aliasType), GetAliasAsInvariantCulture(aliasType));
            }
            return result;
        }
        /// <summary>Convert an invariant culture alias based string to a current locale alias based string</summary>
        /// <param name="invariantCultureValue">Invariant culture alias based string.</param>
        /// <returns>Current UI culture alias based string.</returns>
        public static string ConvertToCurrentUICulture(string invariantCultureValue)
        {
            string result = invariantCultureValue;
            // If a localized keyword equals another alias's invariant keyword, a later pass could
            // rewrite text that an earlier pass produced.
            foreach ( AliasType aliasType in Enum.GetValues(typeof(AliasType)) )
            {
                result = result.Replace(GetAliasAsInvariantCulture(aliasType), GetAliasAsCurrentUICulture(aliasType));
            }
            return result;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>Adds alias token to an alias keyword</summary>
        /// <param name="alias">Alias keyword to add token too.</param>
        /// <returns>Token framed alias keyword.</returns>
        private static string AddAliasDelimitor(string alias)
        {
            // For example, a resource value "Time" becomes "$Time$", matching the delimiters of
            // the invariant constants.
            return string.Format(CultureInfo.InvariantCulture, "${0}$", alias);
        }

        #endregion
    }
}
