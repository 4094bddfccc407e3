/*
 * Rejects scripts that contain text from fixed deny lists by throwing SqlUpdateException at the
 * first offending statement. Each statement of a SqlScript is checked in turn: first for
 * emptiness, then CLR statements and objects, server configuration calls, TRUSTWORTHY and ALTER
 * DATABASE. Matching is a case-sensitive substring search. Text inside comments, string literals
 * or longer names counts, but different casing does not.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.SqlUpdate.Core.Common;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public class ScriptValidator : IScriptValidator
    {
        /// <summary>
        /// Entries match as written, brackets included, so "[dbo].[Encrypt]" does not catch
        /// dbo.Encrypt without brackets.
        /// </summary>
        public static IEnumerable<string> ClrStatements = new[]
        {
            // Statements
            "CREATE ASSEMBLY",
            "EXTERNAL NAME",

            // Objects
            "dbo.[C18NDigest]",
            "[dbo].[EncryptData]",
            "[UpdateEncryption]",
            "[dbo].[Encrypt]",
            "CreateTLSData",
            "UpdateClientProfileXMLEncryption",
            "UpdateTaskXMLDatabaseSetEncryptionPassword",
            "UpdateTaskXMLSystemChangeHardwarePassword",
            "UpdateCustomSettingXMLEncryption",
            "UpdateHardwarePasswordEncryption",
            "UpdateEncryptionActivationCredentials",
            "UpdateEncryptionSystemSettings",
            "UpdateDRARIVELLicensesXMLEncryption",
            "UpdateDRARIVELRegistrationsXMLEncryption"
        };

        public static IEnumerable<string> ConfigureStatements = new[]
        {
            "sp_configure",
            "RECONFIGURE"
        };

        /// <summary>
        /// Returns only when every statement passes; an empty statement list passes.
        /// </summary>
        public void IsValidScript(SqlScript script)
        {
            foreach (var statement in script.Statements)
            {
                IsValidSqlStatement(statement);
            }
        }

        /// <summary>
        /// Simple validations for invalid SQL Statements being executed.
        /// </summary>
        private void IsValidSqlStatement(string statement)
        {
            if (string.IsNullOrEmpty(statement))
            {
                // Should never happen...
                throw new SqlUpdateException("Script contains null or empty statements");
            }

            // Contains is ordinal, so "create assembly" in lower case passes, while a longer name
            // such as UpdateEncryptionSystemSettingsLog still matches.
            if (ClrStatements.Any(s => statement.Contains(s)))
            {
                throw new SqlUpdateException("Script contains clr statements");
            }

            if (ConfigureStatements.Any(s => statement.Contains(s)))
            {
                throw new SqlUpdateException("Script contains configure statements");
            }

            // Not allowed SQL
            if (statement.Contains("TRUSTWORTHY"))
            {
                throw new SqlUpdateException("Script contains invalid keyword 'TRUSTWORTHY'");
            }

            // The ALTER DATABASE commands in DbOperations and MasterDbOperations are built in code
            // and never come through this check.
            if (statement.Contains("ALTER DATABASE"))
            {
                throw new SqlUpdateException("Script contains invalid keyword 'ALTER DATABASE'");
            }
        }
    }
}
