/*
 * Turns a trigger event into a global one and sends it out. The event is first added to this
 * server's rule engine, then passed asynchronously to every enabled recorder except the one named
 * as the command's source. A recorder that cannot be found is logged and skipped, and the caller
 * still receives a success response.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class TriggerEventAsGlobalCommandHandler : ICommandHandler
    {
        private Server server;
        public TriggerEventAsGlobalCommandHandler(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Returns the same instance instead of a copy, so every caller shares the one Server
        /// reference.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Checks the types of command and state and that responseSink is non-null before doing any
        /// work, throwing an argument exception on a mismatch.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            TriggerEventAsGlobalCommand triggerEventAsGlobalCommand = command as TriggerEventAsGlobalCommand;
            if (triggerEventAsGlobalCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            // Clones the event before conversion and marks the result global, then adds it to the
            // local rule engine before any recorder is contacted.
            TriggerEvent triggerEvent = VideoOS.Rules.Boundary.ToNew(triggerEventAsGlobalCommand.TriggerEvent.Clone());
            triggerEvent.IsGlobal = true;
            server.RuleEngine.AddTriggerEvent(triggerEvent);

            RecorderConfigData[] recorders = RecorderConfigData.QueryRecorders(server.DataComponentFactory);
            // Computed once, from the event without the IsGlobal flag, and then passed unchanged
            // to each recorder.
            bool isUserDefinedEvent = server.RuleEngine.IsUsedInRule(VideoOS.Rules.Boundary.ToNew(triggerEventAsGlobalCommand.TriggerEvent));
            foreach (RecorderConfigData recorder in recorders)
            {
                // Skips the recorder whose id matches the command's SourceId, so the event is not
                // sent back to its origin.
                if (recorder.Id == triggerEventAsGlobalCommand.SourceId)
                    continue;
                if (!recorder.Enabled)
                    continue;
                try
                {
                    server.RecorderCommManager.TriggerEventAsGlobalAsync(recorder.Id, triggerEventAsGlobalCommand.SourceId, VideoOS.Rules.Boundary.ToNew(triggerEventAsGlobalCommand.TriggerEvent), callContextInfo, isUserDefinedEvent);
                }
                catch (RecorderNotFoundException ex)
                {
                    // Falls back to "Unknown" when the display-name lookup returns null or empty.
                    string eventName = "Unknown";
                    string eventDisplayName = Server.Instance.ConfigurationLookup.FindEventDisplayNameFromEventTypeID(triggerEventAsGlobalCommand.TriggerEvent.EventTypeId, string.Empty);
                    if (!string.IsNullOrEmpty(eventDisplayName))
                        eventName = eventDisplayName;
                    ServerLogManager.Instance.AddLogEntry((LogEntryId)1251, new string[] { eventName, ex.Message });
                    server.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, (LogEntryId)1251, Guid.Empty, Environment.MachineName, SourceType.System, () => LogDefinitions.FailedToDistributeGlobalizedEvents, new[] { eventName, ex.Message });
                }
            }

            // Added even when some recorders were not found, because those failures only produce
            // log entries.
            responseSink.AddResponse(new SuccessResponse());
        }
    }
}
