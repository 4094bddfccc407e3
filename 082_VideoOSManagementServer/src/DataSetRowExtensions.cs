using System;
using System.Data;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The values of a changed row of the configuration and security tables, by column, as the proxy's command checks
    /// read them (the same reads as the server service's SecurityDataSetRowExtensions). A deleted row holds only its
    /// original values, so a read without a version takes those.
    /// </summary>
    internal static class DataSetRowExtensions
    {
        public static string GetRoleId(this DataRow row) => (string)Read(row, "IDRole", null);
        public static string GetDeviceId(this DataRow row) => (string)Read(row, "IDDevice", null);
        public static string GetMatrixId(this DataRow row) => (string)Read(row, "IDMatrix", null);
        public static string GetSecurityAttributeId(this DataRow row) => (string)Read(row, "SecurityAttributeID", null);
        public static string GetIDRule(this DataRow row, DataRowVersion version) => (string)Read(row, "IDRule", version);
        public static string GetIDMatrix(this DataRow row, DataRowVersion version) => (string)Read(row, "IDMatrix", version);
        public static string GetIDEventType(this DataRow row, DataRowVersion version) => (string)Read(row, "IDEventType", version);
        public static string GetGeneratorType(this DataRow row, DataRowVersion version) => (string)Read(row, "GeneratorType", version);
        public static string GetGeneratorSubType(this DataRow row, DataRowVersion version) => (string)Read(row, "GeneratorSubType", version);

        private static object Read(DataRow row, string columnName, DataRowVersion? version)
        {
            object value = row[columnName, version ?? (row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default)];
            return value == DBNull.Value ? null : value;
        }
    }
}
