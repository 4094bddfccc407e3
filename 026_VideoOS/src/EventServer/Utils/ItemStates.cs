/*
 * Defines string constants naming the states a plugin entity can report; each value equals its
 * constant's name, so states travel and compare as plain strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.Utils
{
    // static list of constants describing possible states for a plugin entity
    public static class ItemStates
    {
        public const string Error = "Error";

        public const string ErrorNoConnection = "ErrorNoConnection";

        public const string ErrorNotLicensed = "ErrorNotLicensed";

        public const string Enabled = "Enabled";
        public const string Started = "Started";
        public const string Recording = "Recording";

        public const string DbMoveInProgress = "DbMoveInProgress";

        public const string DbRepairInProgress = "DbRepairInProgress";

        public const string ErrorOverflow = "ErrorOverflow";
        /// <summary>
        /// Only silences the analyzer's spelling rule for Gop; the value stays ErrorWritingGop.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Gop")]
        public const string ErrorWritingGop = "ErrorWritingGop";

        public const string Motion = "Motion";
        public const string IOState = "IOState";
    }
}
