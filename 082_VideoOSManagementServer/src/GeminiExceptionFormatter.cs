/*
 * Turns an exception into readable text for the event log and the trace. FormatException renders
 * the top exception and, when details are wanted, walks the InnerException chain, rendering each
 * level with FormatExceptionInternal. Each level starts with its message and type name. With
 * details, a level adds database error fields, the Data dictionary and the stack trace.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using VideoOS.Management.Server.Properties;
    using VideoOS.Utilities.Database;

    static class GeminiExceptionFormatter
    {
        public static string FormatException(Exception ex, bool includeDetails)
        {
            // Null yields an empty string, so callers can append the result without checking.
            if (ex == null)
            {
                return string.Empty;
            }

            var exception = new StringBuilder(FormatExceptionInternal(ex, includeDetails));

            // do not report recursively since the child exceptions are included in formatted details (added below)
            if (includeDetails)
            {
                // Each inner level is rendered without recursing into its own inner exception,
                // because this loop walks the whole chain. Example: A wrapping B wrapping C gives
                // A, then a heading and B, then a heading and C.
                Exception innerEx = ex.InnerException;
                while (innerEx != null)
                {
                    exception.AppendLine();
                    exception.AppendLine(Resources.InnerException);
                    exception.Append(FormatExceptionInternal(innerEx, true));
                    innerEx = innerEx.InnerException;
                }
            }
            return exception.ToString();
        }

        private static string FormatExceptionInternal(Exception ex, bool includeDetails)
        {
            // Without details, only this header line with message and type name is returned.
            var exception = new StringBuilder(string.Format(CultureInfo.InvariantCulture, Resources.ExceptionHeader, ex.Message, ex.GetType().Name));

            if (includeDetails)
            {
                var sqlEx = ex as DatabaseException;
                if (sqlEx != null)
                {
                    var sqlEntries = string.Format(CultureInfo.InvariantCulture, Resources.SqlExceptionDetails, sqlEx.Class, sqlEx.Number, sqlEx.Procedure, sqlEx.LineNumber, sqlEx.Server, sqlEx.State, FormatSqlErrors(sqlEx));
                    exception.AppendLine(sqlEntries);
                }
                else
                {
                    // Non-database exceptions get a blank line here in place of the SQL block.
                    exception.AppendLine();
                }

                exception.AppendLine(FormatData(ex));
                exception.AppendLine(string.Format(CultureInfo.InvariantCulture, Resources.ExceptionStackTrace, ex.StackTrace));
            }

            return exception.ToString();
        }

        private static string FormatSqlErrors(DatabaseException ex)
        {
            // With exactly one error, the list is left empty. With none or several, every error is
            // listed with its zero-based index, e.g. three errors give entries 0, 1 and 2.
            if (ex.Errors.Count() == 1)
            {
                return string.Empty;
            }

            var sqlErrors = new StringBuilder();
            for (int i = 0; i < ex.Errors.Count(); i++)
            {
                string errorEntry = string.Format(CultureInfo.InvariantCulture, Resources.SqlErrorDetails, i, ex.Errors[i].ToString(), ex.Errors[i].Class, ex.Errors[i].Number, ex.Errors[i].Server, ex.Errors[i].Source, ex.Errors[i].State, ex.Errors[i].Procedure, ex.Errors[i].LineNumber);
                sqlErrors.AppendLine(errorEntry);
            }

            return sqlErrors.ToString();
        }

        /// <summary>
        /// Each key and value is written through the ExceptionDataDictionary format on its own
        /// line, and the block is wrapped by ExceptionDataDetails; null or empty Data yields an
        /// empty string.
        /// </summary>
        private static string FormatData(Exception ex)
        {
            // exceptions are expected to contain too little data to make indenting useful
            if (ex.Data == null || ex.Data.Count == 0)
            {
                return string.Empty;
            }

            var exceptionData = new StringBuilder();
            foreach (DictionaryEntry data in ex.Data)
            {
                string dataEntry = string.Format(CultureInfo.InvariantCulture, Resources.ExceptionDataDictionary, data.Key, data.Value);
                exceptionData.AppendLine(dataEntry);
            }

            return string.Format(CultureInfo.InvariantCulture, Resources.ExceptionDataDetails, exceptionData.ToString());
        }
    }
}
