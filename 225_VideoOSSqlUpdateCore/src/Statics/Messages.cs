/*
 * Builds the text of log and error messages from fixed templates, with each method filling its
 * arguments into one of them; nothing here logs or throws.
 */
using System;
using VideoOS.SqlUpdate.Core.Common;

namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class Messages
    {

        /// <summary>
        /// The name is left-aligned in a 15-character column after a tab, and a null value prints
        /// as nothing; for example, "-db" with "X" gives a tab, "-db", 12 padding spaces, one space
        /// and then "X".
        /// </summary>
        public static string PrintedArg(string arg, string value = null)
        {
            return $"\t{arg,-15} {value ?? string.Empty}";
        }

        public static string ScriptsCollectorGetScriptsOutputLog(int count)
        {
            return $"{count} sql files found.";
        }

        public static string ScriptsCollectorGetAllScriptsInputLog(string scriptType)
        {
            return $"Retrieving all {scriptType} sql files.";
        }

        public static string EmbeddedScriptNotFound(string scriptName)
        {
            return $"Embedded script '{scriptName}' does not exist";
        }
        
        public static string DbNotFound(string dbName)
        {
            return $"DB not found. Name: {dbName}";
        }

        public static string DbAlreadyExists(string dbName)
        {
            return $"Can't create DB as it already exists. Name: {dbName}";
        }

        /// <summary>
        /// Unlike the others, this message takes no argument, so it is a constant rather than a
        /// method.
        /// </summary>
        public const string NotPossibleToDeleteDbOnExternallyManagedDb = "An externally managed database can't be deleted.";

        public static string NotSupportedArg(string arg)
        {
            return $"Argument not supported: '{arg}'. Use -? for the list of arguments.";
        }

        public static string InvalidScriptsPath(string path)
        {
            return $"Scripts path not found: '{path}'";
        }

        public static string VmsDbVersionTooLow(string dbName, Version currentVersion, Version minimumVersion)
        {
            return $"DB '{dbName}' has version {currentVersion}; it must be at least {minimumVersion} to be updated.";
        }

        /// <summary>
        /// Both types print through the enum's ToString, which gives the member name, or the number
        /// if the value matches no named member.
        /// </summary>
        public static string VmsDbTypeTooHigh(string dbName, VmsDbType currentType, VmsDbType newType)
        {
            return $"DB '{dbName}' is of type {currentType}, which can't be changed to the lower type {newType}.";
        }

    }
}
