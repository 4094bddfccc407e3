/*
 * Expands one multi-source notification request into single SendNotification commands. Direct
 * source ids and every descendant member of the source groups are merged without duplicates,
 * looked up in configuration and split into cameras and other devices. One command is queued per
 * camera, and each carries all the non-camera devices. The commands run asynchronously, so the
 * success response only means they were queued, and their results reach nothing but a debug log.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class SendMultiNotificationCommandHandler : ICommandHandler
    {
        private Server _server;

        public SendMultiNotificationCommandHandler(Server server)
        {
            _server = server;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SendMultiNotificationCommand cmd = command as SendMultiNotificationCommand;
            if (cmd == null)
            {
                throw new ArgumentException($@"Command/Command handler type mismatch", nameof(command));
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException($@"Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            ProcessCommand(cmd, callContextInfo, responseSink);
        }

        private void ProcessCommand(
            SendMultiNotificationCommand cmd, 
            ICallContextInfo callContextInfo, 
            IResponseSink responseSink)
        {
            try
            {
                // The set also absorbs group members that were already listed as direct sources,
                // so a device named both ways is loaded only once.
                HashSet<Guid> devices = new HashSet<Guid>(cmd.SourceIds); // remove duplicates

                // add group members
                foreach (Guid g in cmd.SourceGroupIds)
                {
                    Guid[] descendantMembers = _server.RuleEngine.GroupConfiguration.FindAllDescendantMembersByGroup(g);
                    foreach (Guid member in descendantMembers)
                    {
                        devices.Add(member);
                    }
                }

                // Only ids that come back as rows here go any further; an id with no device row is
                // dropped silently.
                ConfigurationDataSet deviceInfo = _server.Data.LoadDevicesByDeviceIds(devices.ToArray());

                // Split devices between cameras and non-cameras.
                // Notifications are sent once per camera
                List<Guid> cameras = new List<Guid>();
                List<Guid> nonCameras = new List<Guid>();
                foreach (ConfigurationDataSet.DevicesRow deviceRow in deviceInfo.Devices.Rows)
                {
                    Guid deviceId = new Guid(deviceRow.IDDevice);
                    // Device type alone decides the split, and every non-camera device ends up in
                    // the list attached to each notification.
                    if (RegisteredDeviceType.IsCamera(deviceRow.DeviceType))
                    {
                        cameras.Add(deviceId);
                    }
                    else
                    {
                        nonCameras.Add(deviceId);
                    }
                }

                // Send one notification command per camera (currently 0 or 1 cameras per notification)
                if (cameras.Count == 0)
                {
                    // and no cameras (ie no cameras in a group notification)
                    cameras.Add(Guid.Empty);
                }

                // Example: sources are cameras A and B plus alarm X, so two commands go out, (A,
                // [X]) and (B, [X]); with only X, the Guid.Empty placeholder yields the single
                // command (Guid.Empty, [X]).
                foreach (Guid c in cameras)
                {
                    SendNotificationCommand sendNotificationCommand = new SendNotificationCommand(
                        cmd.IDNotificationProfile,
                        cmd.RuleId, // ID of the triggering rule or Guid.Empty if not known
                        cmd.EventTypeId,
                        cmd.TriggerId, // triggering source; not just source cameras
                        cmd.RecorderId, // OnEventServer
                        c,  // camera
                        nonCameras.ToArray(), // any other source (currently an alarm)
                        cmd.Time); // trigger time

                    // Each command is dispatched with the caller's context but without waiting;
                    // ProcessCommandCallback receives its result later on another thread.
                    CommandProcessor.ProcessAsync(sendNotificationCommand, callContextInfo, ProcessCommandCallback);
                }

                // Reached as soon as all commands are queued, whatever they later return.
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown untouched; any other failure, including one from a
                // group lookup or the device load, is recorded in three logs and answered with a
                // FailResponse.
                throw;
            }
            catch (Exception e)
            {
                Server.Instance.Logger.LogWarning("Failed to execute SendMultiNotification command. Error: {ExceptionMessage}", e.Message);
                ServerLogManager.Instance.AddLogEntry(LogEntryId.SendNotificationError, e.ToString());
                _server.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.SendNotificationError, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.SendNotificationError, e.ToString());
                responseSink.AddResponse(new FailResponse());
            }
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        // This method runs on a different thread than the input-commands thread.
        // Careful of throws as they can crash the server.
        private void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            // Logs only the command and response types, so a failed notification shows up here
            // solely as a response type name.
            Server.Instance.Logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType(), response.GetType());
        }
    }
}
