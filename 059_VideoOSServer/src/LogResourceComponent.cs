/*
 * Gives log database components typed parameter binders, each of which fixes the SQL type and size
 * passed to BindString or BindInt. Also provides a timestamp formatter that uses the invariant
 * culture.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;

namespace VideoOS.Server
{
    internal class LogResourceComponent : SqlResourceComponent
    {
        internal LogResourceComponent(string connectionString)
            : base (connectionString)
        {
        }

        protected void BindGuidType(string parameterName, Guid parameterValue)
        {
            // Guid.ToString() produces the hyphenated 36-character form, which matches the fixed
            // Char length of 36.
            BindString(parameterName, parameterValue.ToString(), 36, false, SqlDbType.Char);
        }

        protected void BindLogIDType(string parameterName, int paramenterValue)
        {
            BindInt(parameterName, paramenterValue);
        }

        protected void BindUserIdType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
        }

        protected void BindNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 512, false, SqlDbType.NVarChar);
        }

        protected void BindShortNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 128, false, SqlDbType.NVarChar);
        }

        protected void BindLongNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1024, false, SqlDbType.NVarChar);
        }

        protected void BindEnumType(String parameterName, Type enumType, Enum parameterValue)
        {
            // The parameter receives the constant's name, not its number. Enum.GetName returns
            // null when parameterValue matches no named constant of enumType.
            BindString(parameterName, Enum.GetName(enumType, parameterValue), 128, false, SqlDbType.VarChar);
        }

        protected void BindDescription(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1073741823, false, SqlDbType.NVarChar);
        }

        protected void BindUriType(string parameterName, string parameterValue)
        {
            // Uses the same size and type as BindDescription but passes true instead of false as
            // the fourth argument.
            BindString(parameterName, parameterValue, 1073741823, true, SqlDbType.NVarChar);
        }

        protected string FormatDateTime(DateTime dateTime)
        {
            // Uses 24-hour time and a colon before the three millisecond digits. The invariant
            // culture keeps the output the same whatever the thread's culture settings are.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture);
        }
    }
}
