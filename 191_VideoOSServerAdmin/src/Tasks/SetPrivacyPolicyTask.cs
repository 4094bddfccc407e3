using System;
using System.Data;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin.Tasks
{
    /// <summary>
    /// This class will take care of setting the privacy policy preferences.
    /// </summary>
    public class SetPrivacyPolicyTask
    {
        private const string CollectUsageDataEnabled = "CollectUsageDataEnabled";

        /// <summary>
        /// The Logging Component to use.
        /// </summary>
        public IServerAdminLog LogComponent { get; internal set; }

        /// <summary>
        /// Creates a new <see cref="SetPrivacyPolicyTask"/>.
        /// </summary>
        /// <param name="logComponent"></param>
        public SetPrivacyPolicyTask(IServerAdminLog logComponent)
        {
            LogComponent = logComponent;
        }

        /// <summary>
        /// Set the privacy policy selection.
        /// </summary>
        /// <param name="databaseConnectionInfoMs">The database  with the SystemSetting table to update.</param>
        /// <param name="collectUsageDataEnabled">The value to store for the usage data collection setting.</param>
        public void Create(IDatabaseConnectionInfo databaseConnectionInfoMs, string collectUsageDataEnabled)
        {
            // The helper is created before the try block, so a failure constructing it propagates
            // to the caller instead of being logged and swallowed.
            var sqlConnectionHelper = new SqlConnectionHelper(databaseConnectionInfoMs, LogComponent);

            try
            {
                sqlConnectionHelper.SqlConnectionManager.ExecuteRetryable((sqlConnection) =>
                {
                    using (var command = sqlConnection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        // Only an existing setting row is updated; if no row has this name,
                        // nothing is inserted and the success message is still logged.
                        command.CommandText = "UPDATE [SystemSettings] SET [LastModified] = GETUTCDATE(), [Setting] = @Value WHERE [Name] = @Name";
                        command.AddParameter("@Name", SqlDbType.NVarChar, 256, CollectUsageDataEnabled);
                        // The value is stored as given, with no validation of its contents; a null
                        // value is passed straight to the parameter.
                        command.AddParameter("@Value", SqlDbType.NVarChar, 0, collectUsageDataEnabled);
                        command.ExecuteNonQuery();
                        LogComponent.WriteDebugLog(SetPrivacyPolicyTask_Resources.CollectUsageDataEnabledUpdated);
                    }
                });
            }
            catch (Exception)
            {
                LogComponent.WriteDebugLog(SetPrivacyPolicyTask_Resources.CollectUsageDataEnabledFailedToUpdate);
            }
        }
    }
}
