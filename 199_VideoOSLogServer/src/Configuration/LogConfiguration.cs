using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Configuration.Data;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.WebService.DataContracts;
using LogRetentions = VideoOS.LogServer.Configuration.Data.LogRetentions;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// This class provides configuration values representing retentions and anonymous logging switch.
    /// </summary>
    internal class LogConfiguration : ILogConfiguration
    {

        /// <summary>
        /// Becomes DateTime.MinValue when the stored value is missing or unreadable, which makes
        /// the handler run the guaranteed deletion immediately.
        /// </summary>
        public DateTime LastGuaranteedDeletion { get; private set; }
        private bool _isLoaded;
        private readonly ILog _logger;
        private readonly IStoredProcedureQueryHandler _storedProcedureQueryHandler;
        private readonly IStoredProcedureCommandHandler _storedProcedureCommandHandler;
        private readonly ITimeoutConfiguration _timeoutConfiguration;
        private const string AnonymousLoggingName = "AnonymousLogging";
        private const string GuaranteedDeletionName = "LastGuaranteedDeletionTimeStamp";
        private readonly IColumnParser<KeyValuePair<LogType, int>> _logTypeIntColumnParser;
        private readonly IColumnParser<KeyValuePair<string, string>> _stringStringColumnParser;
        private bool _anonymousLogging;
        public const bool DefaultAnonymousLogging = false;
        public const int DefaultRetention = 30;
        public static readonly DateTime DefaultLastGuaranteedDeletion = DateTime.MinValue;

        /// <summary>
        /// Gets the value representing the current system log retention (in days).
        /// </summary>
        public int SystemLogRetention { get; private set; }
        
        /// <summary>
        /// Gets the value representing the current audit log retention (in days).
        /// </summary>
        public int AuditLogRetention { get; private set; }
        
        /// <summary>
        /// Gets the value representing the current rule log retention (in days).
        /// </summary>
        public int RuleLogRetention { get; private set; }
        
        /// <summary>
        /// Gets and sets the value representing anonymous logging. If <c>true</c> this should be enabled.
        /// </summary>
        public bool AnonymousLogging 
        { 
            get => _anonymousLogging; 
            private set => _anonymousLogging = value; 
        }

        /// <summary>
        /// Creates an instance of the <see cref="LogConfiguration"/> class.
        /// </summary>
        /// <param name="logger">The <see cref="ILog"/> to record diagnostics. </param>
        /// <param name="storedProcedureQueryHandler">The <see cref="IStoredProcedureQueryHandler"/> to use when accessing database ststored procedure queries.</param>
        /// <param name="storedProcedureCommandHandler">The <see cref="IStoredProcedureCommandHandler"/> to use when accessing database stored procedure commands.</param>
        /// <param name="timeoutConfiguration">The <see cref="ITimeoutConfiguration"/> to use when accessing timeout configuration.</param>
        /// <param name="logTypeIntColumnParser">The <see cref="IColumnParser{T}"/> to use 
        ///     when parsing columns of type <see cref="KeyValuePair{T, T}"/> of <see cref="LogType"/> and <see cref="int"/>.</param>
        /// <exception cref="ArgumentNullException">If logger is null.</exception>
        /// <exception cref="ArgumentNullException">If storedProcedureQueryHandler is null.</exception>
        /// <exception cref="ArgumentNullException">If storedProcedureCommandHandler is null.</exception>
        /// <exception cref="ArgumentNullException">If timeoutConfiguration is null.</exception> 
        /// <exception cref="ArgumentNullException">If logTypeIntColumnParser is null.</exception>
        public LogConfiguration(ILog logger, 
            IStoredProcedureQueryHandler storedProcedureQueryHandler,
            IStoredProcedureCommandHandler storedProcedureCommandHandler, 
            ITimeoutConfiguration timeoutConfiguration,
            IColumnParser<KeyValuePair<LogType, int>> logTypeIntColumnParser,
            IColumnParser<KeyValuePair<string, string>> stringStringColumnParser)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _storedProcedureQueryHandler = storedProcedureQueryHandler ?? throw new ArgumentNullException(nameof(storedProcedureQueryHandler));
            _storedProcedureCommandHandler = storedProcedureCommandHandler ?? throw new ArgumentNullException(nameof(storedProcedureCommandHandler));
            _timeoutConfiguration = timeoutConfiguration ?? throw new ArgumentNullException(nameof(timeoutConfiguration)); ;
            _logTypeIntColumnParser = logTypeIntColumnParser ?? throw new ArgumentNullException(nameof(logTypeIntColumnParser));
            _stringStringColumnParser = stringStringColumnParser ?? throw new ArgumentNullException(nameof(stringStringColumnParser));
        }

        /// <summary>
        /// This method handles the loading of the log configuration values from database, overwrites any existing value.
        /// </summary>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task LoadAsync()
        {
            // Loading happens once per instance; later calls return the cached values even after a
            // failed read, and nothing here reloads them.
            if (_isLoaded) 
            {
                return; 
            }

            try
            {
                var logRetentions = await _storedProcedureQueryHandler.QueryWithParameters("LogServer.ReadRetentionConfiguration", 
                    null, _logTypeIntColumnParser);

                // First throws InvalidOperationException when a log type has no row. Only
                // DatabaseException is caught, so a missing row escapes LoadAsync and _isLoaded
                // stays false.
                SystemLogRetention = logRetentions.First(r => r.Key == LogType.System).Value;
                AuditLogRetention = logRetentions.First(r => r.Key == LogType.Audit).Value;
                RuleLogRetention = logRetentions.First(r => r.Key == LogType.Rule).Value;
            }
            catch (DatabaseException ex)
            {
                SystemLogRetention = DefaultRetention;
                AuditLogRetention = DefaultRetention;
                RuleLogRetention = DefaultRetention;
                _logger.LogError("Failed to read log retention configuration. Error: {0}", ex);
            }

            IEnumerable<KeyValuePair<string, string>> configurations = null;
            try
            {
                configurations = await _storedProcedureQueryHandler.QueryWithParameters("LogServer.ReadConfiguration", 
                    null, _stringStringColumnParser);

                // FirstOrDefault on KeyValuePair returns a default pair whose Value is null when
                // the key is absent; TryParse then fails and the default applies.
                var anonymousLogging = configurations?.FirstOrDefault(r => r.Key == AnonymousLoggingName).Value;

                // The out argument writes the field directly, so on failure it is already false
                // before the explicit default is set.
                if (!bool.TryParse(anonymousLogging, out _anonymousLogging))
                {
                    AnonymousLogging = DefaultAnonymousLogging;
                    _logger.LogError("Failed to read {0} configuration. Error: {1}", AnonymousLoggingName);
                }

                try 
                {                    
                    var lastGuaranteedDeletionDateTime = configurations?.FirstOrDefault(r => r.Key == GuaranteedDeletionName).Value;
                    // Parsed with the invariant culture to match how
                    // UpdateLastGuaranteedDeletionAsync writes the value; a null value throws
                    // ArgumentNullException, which is caught below.
                    LastGuaranteedDeletion = DateTime.Parse(lastGuaranteedDeletionDateTime, CultureInfo.InvariantCulture);
                }
                catch(Exception ex) when (ex is FormatException || ex is ArgumentNullException)
                {
                    LastGuaranteedDeletion = DefaultLastGuaranteedDeletion;
                    _logger.LogWarning("Failed to read {0} configuration. Error: {1}", GuaranteedDeletionName, ex);
                } 
            }
            catch (Exception ex) when (ex is DatabaseException || ex is InvalidOperationException || ex is FormatException || ex is ArgumentNullException)
            {
                AnonymousLogging = DefaultAnonymousLogging;
                LastGuaranteedDeletion = DefaultLastGuaranteedDeletion;
                _logger.LogError("Failed to read log configuration. Error: {0}", ex);
            }

            // Set even when reads failed and defaults were used, so those defaults stay in effect
            // until the process restarts.
            _isLoaded = true;
        }

        /// <summary>
        /// This method updates the log retention values with the provided parameters.
        /// </summary>
        /// <remarks>
        /// If the configuration is not already loaded, it will be loaded from the database first. </br>
        /// </remarks>
        /// <param name="logRetentions">The <see cref="LogRetentions"/> to update the database with.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task UpdateRetentionsAsync(LogRetentions logRetentions)
        {
            if (!_isLoaded)
            {
                await LoadAsync();
            }

            // A value of 0 or below keeps the current retention for that log type. Example: (0,
            // 14, 0) changes only audit to 14 days.
            var newSystemLogRetention = logRetentions.SystemLogRetention > 0 ? logRetentions.SystemLogRetention : SystemLogRetention;
            var newAuditLogRetention = logRetentions.AuditLogRetention > 0 ? logRetentions.AuditLogRetention : AuditLogRetention;
            var newRuleLogRetention = logRetentions.RuleLogRetention > 0 ? logRetentions.RuleLogRetention : RuleLogRetention;

            try
            {
                var parameters = new[]
                {
                    new SqlParameter("@SystemLogRetentionDays", SqlDbType.Int) { Value = newSystemLogRetention },
                    new SqlParameter("@AuditLogRetentionDays", SqlDbType.Int) { Value = newAuditLogRetention },
                    new SqlParameter("@RuleLogRetentionDays", SqlDbType.Int) { Value = newRuleLogRetention }
                };

                await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.WriteRetentionConfiguration",
                    parameters, _timeoutConfiguration.LogConfigurationTimeout);

                // Memory is updated only after the write succeeds; on failure the old values
                // remain and the caller still goes on to recalculate expiration dates.
                SystemLogRetention = newSystemLogRetention;
                AuditLogRetention = newAuditLogRetention;
                RuleLogRetention = newRuleLogRetention;
            }
            catch (DatabaseException ex)
            {
                _logger.LogError("Failed to update retention values. Error: {0}", ex);
            }
        }

        /// <summary>
        /// This method updates the anonymous logging value.
        /// </summary>
        /// <remarks>
        /// If the configuration is not already loaded, it will be loaded from the database first. </br>
        /// </remarks>
        /// <param name="enabled">The new anonymous logging value. <c>true</c> if this should be enabled; <c>false</c> if not.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task UpdateAnonymousLoggingAsync(bool enabled)
        {
            if (!_isLoaded)
            {
                await LoadAsync();
            }

            // Skips the database round trip when nothing changes.
            if (AnonymousLogging == enabled) return;

            if (await TryUpdateConfigurationAsync(AnonymousLoggingName, enabled.ToString()))
            {
                // The in-memory value changes only if the write succeeded.
                AnonymousLogging = enabled;
            }
        }

        public async Task UpdateLastGuaranteedDeletionAsync(DateTime dateTime)
        {
            if (!_isLoaded)
            {
                await LoadAsync();
            }

            if (LastGuaranteedDeletion == dateTime) return;

            // Stored with the invariant culture so LoadAsync can parse it back regardless of the
            // server locale.
            if(await TryUpdateConfigurationAsync(GuaranteedDeletionName, dateTime.ToString(CultureInfo.InvariantCulture)))
            {
                LastGuaranteedDeletion = dateTime;
            }
        }

        private async Task<bool> TryUpdateConfigurationAsync(string name, string value)
        {
            // Using DataTable because the handling of TVPs (Table-Valued Parameters) is hard to unit test 
            var dataTable = new DataTable("LogServer.ConfigurationTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "Name",
                    "Value"
                },
            };
            // One row per call; the procedure receives a table with a single name/value pair.
            dataTable.Rows.Add(name, value);

            try
            {
                // The parameter's TypeName comes from the table name, so that name must match the
                // table type defined in the database.
                await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.WriteConfiguration", 
                    new[] { new SqlParameter { ParameterName = "Configurations", Value = dataTable, SqlDbType = SqlDbType.Structured, TypeName = dataTable.TableName } }, 
                        _timeoutConfiguration.LogConfigurationTimeout);

                return true;
            }
            catch (DatabaseException ex)
            {
                _logger.LogError("Failed to update '{0}' configuration item. Error: {1}", name, ex);
                return false;
            }
        }
    }
}
