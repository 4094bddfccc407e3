/*
 * Adds a row to the RegisteredServers table for a service type, unless a row with that type
 * already exists. Register first checks its arguments. It then hands one callback to the retryable
 * executor of a SqlConnectionHelper built from the connection info and the log component. On that
 * connection the callback runs a SELECT by type and issues the INSERT only when that SELECT
 * returned no rows.
 */
using System;
using System.Data;
using System.Globalization;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin.Tasks
{
    /// <summary>
    /// This class will take care of registering a new server in the RegisteredServers-table in the SQL database.
    /// </summary>
    public class RegisterServiceTask
    {
        /// <summary>
        /// The Logging Component to use.
        /// </summary>
        public IServerAdminLog LogComponent { get; internal set; }

        /// <summary>
        /// Creates a new <see cref="RegisterServiceTask"/>.
        /// </summary>
        /// <param name="logComponent"></param>
        public RegisterServiceTask(IServerAdminLog logComponent)
        {
            LogComponent = logComponent;
        }

        /// <summary>
        /// Registers a service in the database if it isn't already registered.
        /// </summary>
        /// <param name="connectionInfoMs">Database connection info for the SQL database.</param>
        /// <param name="serviceTypeId"></param>
        /// <param name="serviceName"></param>
        /// <param name="serviceUrl"></param>
        public void Register(IDatabaseConnectionInfo connectionInfoMs, Guid serviceTypeId, string serviceName, Uri serviceUrl)
        {
            if (serviceUrl == null)
            {
                throw new ArgumentNullException(nameof(serviceUrl));
            }
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("Service is null or empty", nameof(serviceName));
            }
            if (connectionInfoMs == null)
            {
                throw new ArgumentException("Connection info is null", nameof(connectionInfoMs));
            }

            var sqlConnectionHelper = new SqlConnectionHelper(connectionInfoMs, LogComponent);
            sqlConnectionHelper.SqlConnectionManager.ExecuteRetryable((databaseConnection) =>
            {
                // The flag carries the result out of the reader's using block, so the reader is
                // disposed before the insert command is created on the same connection.
                var isRegistered = false;
                using (var command = databaseConnection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT * FROM [RegisteredServers] WHERE Type = @Type";
                    // Guid.ToString() gives the 36-character hyphenated form, which matches the
                    // Char(36) size.
                    command.AddParameter("@Type", SqlDbType.Char, 36, serviceTypeId.ToString());
                    using (var reader = command.ExecuteReader(CommandBehavior.SingleResult))
                    {
                        // Any row with this type counts as registered, whatever its name or
                        // address. A later call with a different name or URL for the same type
                        // inserts nothing.
                        if (reader.HasRows)
                        {
                            isRegistered = true;
                            LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, RegisterServiceTask_Resources.The_service_is_already_registered, serviceName, serviceTypeId));
                        }
                    }
                }

                if (isRegistered == false)
                {
                    using (var command = databaseConnection.CreateCommand())
                    {
                        var addresses = string.Format(CultureInfo.InvariantCulture, @"<Addresses><Address url=""{0}"" type=""Internal"" /></Addresses>", serviceUrl.ToString());

                        command.CommandType = CommandType.Text;
                        // Trusted and Enabled are fixed to 1 and CustomData to an empty string.
                        // LastModified takes the database server's UTC time, not the client's
                        // clock.
                        command.CommandText = "INSERT [RegisteredServers] ([IDServer], [Name], [Description], [Type], [Addresses], [Trusted], [CustomData], [Enabled], [LastModified]) VALUES (@IDServer, @Name, @Description, @Type, @Addresses,  1, '',  1,  GETUTCDATE())";
                        // A new server id is generated for each insert, so the row's key never
                        // comes from the caller.
                        command.AddParameter("@IDServer", SqlDbType.Char, 36, Guid.NewGuid().ToString());
                        command.AddParameter("@Name", SqlDbType.NVarChar, 256, serviceName);
                        command.AddParameter("@Description", SqlDbType.NVarChar, 256, $"{serviceName} registered by ServerAdminCmd.");
                        command.AddParameter("@Type", SqlDbType.Char, 36, serviceTypeId.ToString());
                        command.AddParameter("@Addresses", SqlDbType.NVarChar, 0, addresses);
                        command.ExecuteNonQuery();
                        LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, RegisterServiceTask_Resources.Service_registered, serviceName, serviceTypeId));
                    }
                }
            });
        }
    }
}
