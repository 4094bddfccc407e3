using System.Data.Common;
using System.Text;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Operations
{
    /// <summary>
    /// Runs single commands against the VMS database, each on its own connection built from the
    /// configured connection string. Settings are stored as Name/Setting rows in SystemSettings.
    /// The database type is one such row, holding the enum's integer value.
    /// IsDatabaseBeforeVersion7 detects the older table layout. SetVmsDbType needs that result so
    /// its insert matches the table's columns.
    /// </summary>
    public class VmsDbOperations : IVmsDbOperations
    {
        private readonly AppConfig _appConfig;
        private readonly ILogger _logger;
        private readonly IDatabaseConnectionFactory _databaseConnectionFactory;

        public VmsDbOperations(ILogger logger, IAppConfigProvider appConfigProvider, IDatabaseConnectionFactory databaseConnectionFactory)
        {
            _logger = logger;
            _databaseConnectionFactory = databaseConnectionFactory;
            // The configuration is read once here; a null config from the provider fails only when
            // a method uses it.
            _appConfig = appConfigProvider.Get();
        }

        public VmsDbType GetVmsDbType()
        {
            try
            {
                const string commandText = "SELECT [Setting] FROM [dbo].[SystemSettings] WHERE [Name] = 'DatabaseType'";

                using (var connection = _databaseConnectionFactory.CreateConnection(_appConfig.VmsConnectionString))
                using (var command = connection.CreateCommand(commandText))
                    return int.TryParse((string)command.ExecuteScalar(), out var value) ? (VmsDbType)value : VmsDbType.Unknown;
            }
            catch (DatabaseException e)
            {
                // invalid object name [SystemSettings]
                if (e.Number == 208) return VmsDbType.Unknown;

                // Database errors other than a missing table propagate unchanged.
                throw;
            }
        }

        public void SetVmsDbType(VmsDbType vmsDbType, bool isDbBeforeVersion7)
        {
            using (var connection = _databaseConnectionFactory.CreateConnection(_appConfig.VmsConnectionString))
            using (var command = connection.CreateCommand(GetCommand()))
                command.ExecuteNonQuery();

            string GetCommand()
            {
                // The value is an integer, so formatting it into the SQL text needs no quoting.
                var vmsDbTypeValue = (int)vmsDbType;

                var stringBuilder = new StringBuilder();

                stringBuilder.AppendLine("IF EXISTS(SELECT [Setting] FROM [SystemSettings] WHERE [Name] = 'DatabaseType')");
                stringBuilder.AppendLine("BEGIN");
                // Updates the row if present; otherwise the ELSE branch inserts it, so repeated
                // calls leave one DatabaseType row.
                stringBuilder.AppendLine(string.Format("UPDATE [SystemSettings] SET [Setting] = '{0}' WHERE [Name] = 'DatabaseType'", vmsDbTypeValue));
                stringBuilder.AppendLine("END");
                stringBuilder.AppendLine("ELSE");
                stringBuilder.AppendLine("BEGIN");
                // The insert lists no column names, so its values must match the table's column
                // order. The older layout has an extra id column, filled with NEWID().
                stringBuilder.AppendLine(isDbBeforeVersion7
                    ? string.Format("INSERT [SystemSettings] VALUES (GETUTCDATE(), NEWID(), 'DatabaseType', '{0}')", vmsDbTypeValue)
                    : string.Format("INSERT [SystemSettings] VALUES (GETUTCDATE(), 'DatabaseType', '{0}')", vmsDbTypeValue));
                stringBuilder.AppendLine("END");

                return stringBuilder.ToString();
            }
        }

        public bool IsDatabaseBeforeVersion7()
        {
            // The older settings table is recognised by its IDSystemSetting column.
            const string commandText = "SELECT * FROM sys.columns WHERE object_id = OBJECT_ID(N'[SystemSettings]') AND name = 'IDSystemSetting'";

            using (var connection = _databaseConnectionFactory.CreateConnection(_appConfig.VmsConnectionString))
            using (var command = connection.CreateCommand(commandText))
            using (var dataReader = command.ExecuteReader())
                if (dataReader.HasRows && dataReader.Read())
                    return dataReader.HasRows;

            return false;
        }

        public string GetSystemSetting(string name)
        {
            // NULLIF drops rows whose Setting is NULL or empty, so such settings come back as null
            // just like missing ones.
            const string commandText = "SELECT [Setting] FROM [SystemSettings] WHERE [Name] = @Name and NULLIF([Setting], '') IS NOT NULL;";

            using (var connection = _databaseConnectionFactory.CreateConnection(_appConfig.VmsConnectionString))
            using (var command = connection.CreateCommand(commandText))
            {
                // The name is sent as a parameter, not spliced into the SQL text.
                command.AddParameter(new DatabaseParameter("@Name", name));

                return (string)command.ExecuteScalar();
            }
        }

        public void SetSystemSetting(string name, string value)
        {
            // Only updates existing rows; an unknown name changes nothing and nothing is inserted.
            const string commandText = "UPDATE [SystemSettings] SET [Setting] = @Setting WHERE [Name] = @Name;";

            using (var connection = _databaseConnectionFactory.CreateConnection(_appConfig.VmsConnectionString))
            using (var command = connection.CreateCommand(commandText))
            {
                command.AddParameter(new DatabaseParameter("@Setting", value));
                command.AddParameter(new DatabaseParameter("@Name", name));

                command.ExecuteNonQuery();
            }
        }
    }
}
