using System;
using System.Data;

namespace VideoOS.Server
{
    /// <summary>
    /// The values of a changed row of the security tables, by column, as the audit of security
    /// changes reads them. A deleted row holds only its original values, so a read without a
    /// version takes those; the reads with a version compare the original and the current values.
    /// </summary>
    internal static class SecurityDataSetRowExtensions
    {
        public static string GetRoleId(this DataRow row) => (string)Read(row, "IDRole", null);
        public static string GetDeviceId(this DataRow row) => (string)Read(row, "IDDevice", null);
        public static string GetMatrixId(this DataRow row) => (string)Read(row, "IDMatrix", null);
        public static string GetSecurityAttributeId(this DataRow row) => (string)Read(row, "SecurityAttributeID", null);
        public static string GetValue(this DataRow row, DataRowVersion version) => (string)Read(row, "Value", version);
        public static string GetTimeProfileId(this DataRow row, DataRowVersion version) => (string)Read(row, "IDTimeProfile", version);
        public static string GetIDTimeProfile(this DataRow row, DataRowVersion version) => (string)Read(row, "IDTimeProfile", version);
        public static bool IsIDTimeProfileNull(this DataRow row, DataRowVersion version) => Read(row, "IDTimeProfile", version) == null;
        public static bool GetIsDefaultTimeProfile(this DataRow row, DataRowVersion version) => (bool)Read(row, "IsDefaultTimeProfile", version);
        public static int GetTimeBackward(this DataRow row, DataRowVersion version) => (int)Read(row, "TimeBackward", version);

        private static object Read(DataRow row, string columnName, DataRowVersion? version)
        {
            object value = row[columnName, version ?? (row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default)];
            return value == DBNull.Value ? null : value;
        }
    }
}
