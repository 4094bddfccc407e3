using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>Class providing alias keyword access and metafunctionality</summary>
    public sealed class BookmarkEntryAlias
    {
        #region CONST
        /// <summary>Definable alias keywords</summary>
        public const string TriggerTime = "$TriggerTime$";
        /// <summary>Definable alias keywords</summary>
        public const string EventName = "$EventName$";
        /// <summary>Definable alias keywords</summary>
        public const string DeviceName = "$DeviceName$";
        /// <summary>Definable alias keywords</summary>
        public const string RuleName = "$RuleName$";
        /// <summary>Definable alias keywords</summary>
        public const string RecorderName = "$RecorderName$";
        #endregion
        #region ENUM
        /// <summary>Alias type</summary>
        public enum AliasType
        {
            /// <summary>Trigger time</summary>
            TriggerTime = 0,
            /// <summary>Event name</summary>
            EventName,
            /// <summary>Device name</summary>
            DeviceName,
            /// <summary>Rule name</summary>
            RuleName,
            /// <summary>Recorder name</summary>
            RecorderName,
        }
        #endregion
        #region CONSTRUCTORS
        /// <summary>Default constructor</summary>
        private BookmarkEntryAlias() { }
        #endregion
        #region PUBLIC METHODS
        /// <summary>Gets the invariant culture alias keyword</summary>
        /// <param name="alias">Alias type value to get keyword for.</param>
        /// <returns>Invariant culture alias keyword.</returns>
        public static string GetAliasAsInvariantCulture(AliasType alias)
        {
            // TriggerTime, DeviceName, RuleName and RecorderName match the NotificationEntryAlias
            // keywords exactly. EventName is only available here.
            switch (alias)
            {
                case AliasType.TriggerTime: return TriggerTime;
                case AliasType.EventName: return EventName;
                case AliasType.DeviceName: return DeviceName;
                case AliasType.RuleName: return RuleName;
                case AliasType.RecorderName: return RecorderName;
                // No defined member reaches this branch. Keep every AliasType member listed here,
                // because the conversions pass each one to string.Replace.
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
                // The localized keyword depends on the current UI culture, so a round trip must
                // happen under the same culture.
                case AliasType.TriggerTime: return AddAliasDelimitor(Properties.Resources.BookmarkEntryAliasTriggerTime);
                case AliasType.EventName: return AddAliasDelimitor(Properties.Resources.BookmarkEntryAliasEventName);
                case AliasType.DeviceName: return AddAliasDelimitor(Properties.Resources.BookmarkEntryAliasDeviceName);
                case AliasType.RuleName: return AddAliasDelimitor(Properties.Resources.BookmarkEntryAliasRuleName);
                case AliasType.RecorderName: return AddAliasDelimitor(Properties.Resources.BookmarkEntryAliasRecorderName);
                default: return string.Empty;
            }
        }
        /// <summary>Converts a current locale alias based string to an invariant culture based string</summary>
        /// <param name="currentUICultureValue">Current UI culture alias based string.</param>
        /// <returns>Invariant culture alias based string.</returns>
        public static string ConvertToInvariantCulture(string currentUICultureValue)
        {
            string result = currentUICultureValue;
            // Input must not be null. Replacements apply in enum order over the running result.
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
            // For example, a resource value "Event" becomes "$Event$".
            return String.Format(CultureInfo.InvariantCulture, "${0}$", alias);
        }
        #endregion
    }
}
