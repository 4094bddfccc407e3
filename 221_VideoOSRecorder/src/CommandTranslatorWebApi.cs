/*
 * Turns recorder commands into Web API calls. Each Visit overload copies one command's fields into
 * a request model, builds a route through RouteHelper and hands both to the communicator. It uses
 * Send for the command routes and Patch for the recorder route and for every task route except
 * success. Translate is the entry point: it builds a fresh visitor for one command, lets the
 * command pick its overload through Accept, and returns false if the base class's not-supported
 * callback fired. A compatibility flag, fixed at construction, makes nine overloads return without
 * sending anything.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Server;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Translate creates a new instance for each command, so the flag, logger and communicator here
    /// belong to one translation only.
    /// </summary>
    internal sealed class CommandTranslatorWebApi : CommonCommandVisitorBase
    {
        /// <summary>
        /// When false, nine overloads drop their command. The two hardware and two
        /// database-reporting overloads log the command type and token first; the five task
        /// overloads return silently.
        /// </summary>
        private bool _configurationCompatible;
        /// <summary>
        /// Translate rejects a null logger before construction, so overloads that log can call it
        /// without checks.
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// No null check is made on this here or in Translate; every overload that sends
        /// dereferences it.
        /// </summary>
        private VideoOS.Common.Integration.ICommunicator _communicator;

        /// <summary>
        /// The not-supported callback goes straight to the base class; this class only stores the
        /// three values it needs for sending.
        /// </summary>
        public CommandTranslatorWebApi(VideoOS.Common.Integration.ICommunicator communicator, bool configurationCompatible, ILogger logger, Action<Common.Integration.Command.IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _configurationCompatible = configurationCompatible;
            _logger = logger;
            _communicator = communicator;
        }

        /// <summary>
        /// Visit all Commands using a visitor. When a command is not supported
        /// we let the visitor know 
        /// </summary>
        public static bool Translate(VideoOS.Common.Integration.ICommunicator communicator, IVisitableCommand command, bool configurationCompatible, ILogger logger)
        {
            // Both checks run before a visitor is created, so a null argument never reaches
            // Accept.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Captured by the lambda below; it stays false unless the base class invokes the
            // callback.
            bool translationFailed = false;

            // Accept dispatches to the Visit overload matching the command's runtime type. The
            // flag is read right after Accept returns, so only callback invocations made during
            // Accept affect the result.
            command.Accept(new CommandTranslatorWebApi(communicator, configurationCompatible, logger, (x) => translationFailed = true));

            // A command skipped for compatibility still yields true here, because skipping does
            // not invoke the not-supported callback.
            return translationFailed == false;
        }

        public override void Visit(EventSubscriptionStateChangedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Only the subscription state is put in the model and no Token is sent, unlike the
            // command-route overloads below.
            var model = new PatchRecorderModel
            {
                EventSubscription = command.EventSubscriptionState
            };

            // This uses the recorder route rather than the commands route, and the result is sent
            // with Patch instead of Send.
            string route = RouteHelper.ConstructRecorderRouteStatic("patchrecorder");

            this._communicator.Patch(route, model);
        }

        public override void Visit(SendMultiNotificationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Every field is copied one to one; SourceIds and SourceGroupIds are passed as the
            // same references the command holds.
            var model = new SendMultiNotificationModel
            {
                Token = command.Token,
                IDNotificationProfile = command.IDNotificationProfile,
                RuleId = command.RuleId,
                EventTypeId = command.EventTypeId,
                TriggerId = command.TriggerId,
                RecorderId = command.RecorderId,
                SourceIds = command.SourceIds,
                SourceGroupIds = command.SourceGroupIds,
                Time = command.Time,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("sendmultinotification");

            this._communicator.Send(route, model);
        }

        public override void Visit(SetMatrixViewCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Token, device list and matrix id are copied unchanged; the route names the
            // operation, so no operation field is needed.
            var model = new SetMatrixViewModel
            {
                Token = command.Token,
                DeviceIds = command.DeviceIds,
                MatrixId = command.MatrixId,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("setmatrixview");

            this._communicator.Send(route, model);
        }

        public override void Visit(VideoWallCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            var model = new VideoWallModel
            {
                Token = command.Token,
                OperationType = command.OperationType.ToVideoWallOperationDto(),
                VideoWallId = command.VideoWallId,
                MonitorId = command.MonitorId,
                PresetId = command.PresetId,
                ViewId = command.ViewId,
                LayoutId = command.LayoutId,
                ViewPosition = command.ViewPosition,
                DeviceIds = command.DeviceIds,
                DeviceGroupIds = command.DeviceGroupIds,
                MonitorText = command.MonitorText,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("videowall");

            this._communicator.Send(route, model);
        }

        public override void Visit(ReportMediaStatusCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Each list is null-propagated, so a null list stays null in the model. Select is
            // deferred, so the entry models are built only when the sequence is enumerated, for
            // example while the communicator serializes the model.
            var model = new ReportMediaStatusModel
            {
                Token = command.Token,
                MediaStatus = command.MediaStatus?.Select((MediaStatusEntry2 mediaStatus) => new MediaStatusEntryModel
                {
                    DeviceId = mediaStatus.DeviceId,
                    MediaRetentionTime = mediaStatus.MediaRetentionTime
                }),
                TrackStatus = command.TrackStatus?.Select((TrackStatusEntry trackStatus) => new TrackStatusEntryModel
                {
                    TrackId = trackStatus.TrackId,
                    MediaTime = trackStatus.MediaTime
                }),
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("database/reportmediastatus");

            this._communicator.Send(route, model);
        }

        public override void Visit(ReportMediaCommittedToDatabaseCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // When the configuration is not compatible, the command is logged at information level
            // and dropped. Nothing is sent and Translate still returns true.
            if (_configurationCompatible == false)
            {
                _logger.LogInformation("Skip sending command for compatibility reasons. Type: {CommandType}; Command Id: {CommandToken}", command.GetType().Name, command.Token);
                return;
            }

            var model = new ReportMediaCommittedToDatabaseModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                StartTime = command.StartTime,
                EndTime = command.EndTime,
            };

            // The database/ prefix groups this route with the other media-reporting routes that
            // this class sends.
            string route = RouteHelper.ConstructRecorderCommandsRoute("database/reportmediacommittedtodatabase");

            this._communicator.Send(route, model);
        }

        public override void Visit(ReportManualRecordingStateCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The manual-recording state is reported per device, with DeviceId and the boolean
            // copied straight from the command.
            var model = new ReportManualRecordingStateModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                IsManualRecording = command.IsManualRecording,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("database/reportmanualrecordingstate");

            this._communicator.Send(route, model);
        }

        public override void Visit(AddBookmarkCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The bookmark's time window is sent as three values: the trigger time plus the times
            // before and after it. They are copied without validation.
            var model = new AddBookmarkModel
            {
                Token = command.Token,
                Description = command.Description,
                DeviceIds = command.DeviceIds,
                Header = command.Header,
                TimeAfter = command.TimeAfter,
                TimeBefore = command.TimeBefore,
                TimeTrigged = command.TimeTrigged,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("database/addbookmark");

            this._communicator.Send(route, model);
        }

        public override void Visit(UpdateRecorderStatusCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            var model = new RecorderStatusModel
            {
                Token = command.Token,
                Statuses = command.Status.ToRecorderStatusesDto()
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("recorderstatus/update");

            this._communicator.Send(route, model);
        }

        public override void Visit(UpdateHardwareReadOnlySettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // This is the same compatibility gate as the media-committed overload: log, skip
            // sending, and still report success.
            if (_configurationCompatible == false)
            {
                _logger.LogInformation("Skip sending command for compatibility reasons. Type: {CommandType}; Command Id: {CommandToken}", command.GetType().Name, command.Token);
                return;
            }

            // The settings travel as the XML text held in the command; they are not parsed here.
            var model = new UpdateHardwareReadOnlySettingsModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                UpdatedSettingsXml = command.UpdatedSettingsXml,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("hardware/updatereadonlysettings");

            this._communicator.Send(route, model);
        }

        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The DTO array is sized to the command's array, and each slot is filled in order. For
            // example, three requests produce a length-3 array with requests[0..2] built from
            // entries 0..2, and an empty array stays empty.
            RuleActionExecutionRequestDto[] requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];

            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is forwarded unchanged, so the receiver sees the sender's timestamp
            // rather than the time of translation.
            var model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = requests,
                SenderUtcTime = command.SenderUtcTime,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("rule/executeruleactions");

            this._communicator.Send(route, model);
        }

        public override void Visit(UpdateHardwareDriverCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // This overload is skipped under incompatible configuration before the configuration
            // DTO is touched, so no DataSet is read in that case.
            if (_configurationCompatible == false)
            {
                _logger.LogInformation("Skip sending command for compatibility reasons. Type: {CommandType}; Command Id: {CommandToken}", command.GetType().Name, command.Token);
                return;
            }

            // The DataSet goes in through the model's constructor, while the update times and
            // Token are set by the initializer afterwards.
            var model = new UpdateHardwareDriverModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("hardware/updatedriver");

            this._communicator.Send(route, model);
        }

        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("events/triggerglobalevent");

            this._communicator.Send(route, model);
        }

        public override void Visit(ActivateUserDefinedEventOnRemoteSiteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The remote site and the event name-or-id string are passed as they are; resolving
            // the name or id is left to the receiver.
            var model = new ActivateUserDefinedEventOnRemoteSiteModel
            {
                Token = command.Token,
                SiteId = command.SiteId,
                UserDefinedEventNameOrId = command.UserDefinedEventNameOrId,
                DeviceId = command.DeviceId,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("events/activateuserdefinedeventonremotesite");

            this._communicator.Send(route, model);
        }

        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Only the archive storage id is sent; the route selects the operation.
            var model = new ActivateArchivingModel
            {
                Token = command.Token,
                ArchiveStorageId = command.ArchiveStorageId,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("database/activatearchiving");

            this._communicator.Send(route, model);
        }

        public override void Visit(EdgeJobUpdatedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // This is the last of the four gated overloads that log before skipping, and its route
            // is also under database/.
            if (_configurationCompatible == false)
            {
                _logger.LogInformation("Skip sending command for compatibility reasons. Type: {CommandTYpe}; Command Id: {CommandToken}", command.GetType().Name, command.Token);
                return;
            }

            var model = new EdgeJobUpdatedModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                StartTime = command.StartTime,
                EndTime = command.EndTime,
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("database/edgejobupdated");

            this._communicator.Send(route, model);
        }

        public override void Visit(UpdateRecorderTaskProgressCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The task overloads below skip silently under incompatible configuration. They
            // address the task through TaskId in the route and send no Token in the model.
            if (this._configurationCompatible == false)
            {
                return;
            }

            var model = new UpdateRecorderTaskProgressModel
            {
                Details = command.Details,
                PercentComplete = command.PercentComplete,
                Status = command.Status,
                EndTime = command.EndTime,
            };

            // ConstructTaskRouteStatic builds the route from the task id and an action suffix.
            // Progress, stopped, failed and remove are sent with Patch.
            string route = RouteHelper.ConstructTaskRouteStatic(command.TaskId, "updateprogress");

            this._communicator.Patch(route, model);
        }

        public override void Visit(RecorderTaskSuccessCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (this._configurationCompatible == false)
            {
                return;
            }

            // Success is the only task outcome sent with Send; its model carries just the result.
            var model = new RecorderTaskSuccessModel
            {
                Result = command.Result,
            };

            string route = RouteHelper.ConstructTaskRouteStatic(command.TaskId, "success");

            this._communicator.Send(route, model);
        }

        public override void Visit(RecorderTaskStoppedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (this._configurationCompatible == false)
            {
                return;
            }

            string route = RouteHelper.ConstructTaskRouteStatic(command.TaskId, "stopped");

            // Stopped carries no body, so only the route is passed to Patch.
            this._communicator.Patch(route);
        }

        public override void Visit(RecorderTaskFailedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (this._configurationCompatible == false)
            {
                return;
            }

            // IsFatal is forwarded with the description and exception message. How the failure is
            // handled is decided by the receiver.
            var model = new RecorderTaskFailedModel
            {
                Description = command.Description,
                ExceptionMessage = command.ExceptionMessage,
                IsFatal = command.IsFatal,
            };

            string route = RouteHelper.ConstructTaskRouteStatic(command.TaskId, "failed");

            this._communicator.Patch(route, model);
        }

        public override void Visit(RemoveRecorderTaskCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (this._configurationCompatible == false)
            {
                return;
            }

            string route = RouteHelper.ConstructTaskRouteStatic(command.TaskId, "remove");

            // Removal, like stopped, is a Patch with no body, addressed only by the task id in the
            // route.
            this._communicator.Patch(route);
        }

        public override void Visit(DRARIVELActionExecuteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // This overload copies the action id, name, targets and converted trigger event, and
            // posts them to the first of two rule-action routes.
            var model = new DrarivelActionModel
            {
                Token = command.Token,
                ActionId = command.ActionId,
                ActionName = command.ActionName,
                Targets = command.Targets,
                TriggerEvent = TriggerEventDto.Create(command.TriggerEvent),
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("rule/executemipaction");

            this._communicator.Send(route, model);
        }

        public override void Visit(DRARIVELAction2ExecuteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // This overload matches the previous one but adds Targets2 and uses the route with the
            // 2 suffix, so the two command types stay on separate endpoints.
            var model = new DrarivelAction2Model
            {
                Token = command.Token,
                ActionId = command.ActionId,
                ActionName = command.ActionName,
                Targets = command.Targets,
                Targets2 = command.Targets2,
                TriggerEvent = TriggerEventDto.Create(command.TriggerEvent),
            };

            string route = RouteHelper.ConstructRecorderCommandsRoute("rule/executemipaction2");

            this._communicator.Send(route, model);
        }
    }
}
