/*
 * Defines two log line formats for the shared logger. Entries keep their values and turn them into
 * a single separator-joined line in GetLogEntry, using a static format string that
 * OnSeparatorChange must have built beforehand, since formatting with an unset format throws.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.Logging
{
    public class SystemLogEntry : ILogEntry
    {
        public static string EntryFormat { get; private set; }

        public static void OnSeparatorChange(string separator)
        {
            EntryFormat = "{0}" + separator + "{1}" + separator + "{2}" + separator + "{3}" + separator + "{4}" + separator + "{5}" + separator + "{6}";
        }

        public DateTime DateTime { get; set; }
        public Command Command { get; set; }
        public string ChannelID { get; set; }
        public string Text { get; set; }

        public string GetLogEntry()
        {
            var error = Command.ErrorString;
            var errorCode = Command.GetErrorCode();
            // A blank error string with a non-OK code falls back to the numeric code, so a code
            // with value 12 is written as 12.
            if (String.IsNullOrWhiteSpace(error) && errorCode != Portable.MetaChannel.ErrorCodes.OK)
            {
                error = ((int)errorCode).ToString();
            }


            return String.Format(EntryFormat, SystemLog.Logger.LogDateTime(DateTime), ChannelID, Command.CommandType, Command.CommandName, Command.CommandResult, error, Text);
        }
    }

    public class SystemLogSystemEntry : ILogEntry
    {
        public static string EntryFormat { get; private set; }

        public static void OnSeparatorChange(string separator)
        {
            // The literal State column sets these lines apart from command lines, e.g. with ";" a
            // line reads time;id;State;state;result;error;text.
            EntryFormat = "{0}" + separator + "{1}" + separator + "State" + separator + "{2}" + separator + "{3}" + separator + "{4}" + separator + "{5}";
        }

        public DateTime DateTime { get; set; }
        public Guid ID { get; set; }
        public string State { get; set; }
        public Command.CommandResultTypes Result { get; set; }
        public string Error { get; set; }
        public string Text { get; set; }

        public string GetLogEntry()
        {
            // Result is used as an index into CommandResultStrings, so that array needs an entry
            // for every result value.
            return String.Format(EntryFormat, SystemLog.Logger.LogDateTime(DateTime), ID, State, Command.CommandResultStrings[(int)Result], Error, Text);

        }
    }
}
