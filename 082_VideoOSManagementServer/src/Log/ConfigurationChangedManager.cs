namespace VideoOS.Management.Server.Log
{
    using VideoOS.Common.Integration;

    /// <summary>
    /// Configuration Changed Manager class.
    /// </summary>
    internal class ConfigurationChangedManager : ILogAuditLogger
    {
        /// <summary>
        /// Passed unchanged to every configuration-changed event raised by this instance.
        /// </summary>
        private IGeminiRequestContext _requestContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationChangedManager"/> class.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal ConfigurationChangedManager(IGeminiRequestContext requestContext)
        {
            this._requestContext = requestContext;
        }

        /// <summary>
        /// Receives an audit log entry and fires a configuration changed event
        /// when the entry describes a configuration change.
        /// </summary>
        /// <param name="logEntryAudit">The log entry.</param>
        public void AddAuditLogEntry(LogEntryAudit logEntryAudit)
        {
            this.ProcessLog(logEntryAudit);
        }

        /// <summary>
        /// Entries that cannot be turned into a configuration event are ignored without raising
        /// anything.
        /// </summary>
        private void ProcessLog(LogEntryAudit logEntryAudit)
        {
            LogEntryConfigurationEvent configurationEvent = new LogEntryConfigurationEvent(logEntryAudit);

            if (configurationEvent.HasBeenConverted)
            {
                // Any change action other than Add or Remove is reported as Updated.
                EventAction eventAction = EventAction.Updated;

                if (configurationEvent.ChangeAction == VideoOS.Common.Integration.ChangeAction.Add)
                {
                    eventAction = EventAction.Added;
                }

                if (configurationEvent.ChangeAction == VideoOS.Common.Integration.ChangeAction.Remove)
                {
                    eventAction = EventAction.Deleted;
                }

                // Raised only after the entry has been converted, using the entity name and id
                // taken from the converted event.
                Integration.FireConfigurationChanged(this._requestContext, configurationEvent.EntityName, configurationEvent.Id, eventAction);
            }
        }
    }
}
