/*
 * Holds a static table of per-command settings for the meta channel and the helpers that read it.
 * For each command kind the table gives the input parameters that must be present, whether the
 * command may be skipped when the channel is closed, whether it must run synchronously, its
 * priority, the kinds it is grouped with, and for some kinds length limits and unsanitized
 * parameter names. Every lookup goes through GetCommandMetaData, which falls back to a
 * conservative default for kinds not in the table. CheckCommandCommonParams validates an incoming
 * entry against that metadata. The priority helpers turn the metadata into a comparison for
 * ordering entries or commands.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Only static members, so all callers share one table; an entry changed at run time changes it
    /// for every caller.
    /// </summary>
    public class CommandsHelper
    {
        /// <summary>
        /// Assigned as RelatedCommands to each of the five alarm kinds it lists, so each of those
        /// entries points to this same array instance. This group and the two below must stay above
        /// CommandsMetaData: static field initializers run in textual order, and if a group came
        /// later it would still be null when the dictionary initializer read it.
        /// </summary>
        public static readonly Command.CommandKinds[] AlarmsCommandsGroup = new Command.CommandKinds[]
        {
            Command.CommandKinds.GetAlarmList,
            Command.CommandKinds.UpdateAlarm,
            Command.CommandKinds.GetAlarmDataSettings,
            Command.CommandKinds.GetPermittedUsers,
            Command.CommandKinds.AcknowledgeAlarm
        };

        /// <summary>
        /// Shared RelatedCommands array of the UpdateInvestigation and CancelInvestigationUpdate
        /// entries, so each of the pair names itself and the other.
        /// </summary>
        public static readonly Command.CommandKinds[] UpdateInvestigationGroup = new Command.CommandKinds[]
        {
            Command.CommandKinds.UpdateInvestigation,
            Command.CommandKinds.CancelInvestigationUpdate
        };

        /// <summary>
        /// Used only as the RelatedCommands of the Connect entry. It mixes bookmark, alarm, PTZ,
        /// configuration, notification, investigation and tile-server kinds. Connect's metadata is
        /// the only place it is read in this class.
        /// </summary>
        public static readonly Command.CommandKinds[] DisconnectRelatedGroup = new Command.CommandKinds[]
        {
            Command.CommandKinds.RequestActivation,
            Command.CommandKinds.CreateBookmark,
            Command.CommandKinds.UpdateBookmark,
            Command.CommandKinds.DeleteBookmark,
            Command.CommandKinds.ApplySetting,
            Command.CommandKinds.SetConfiguration,
            Command.CommandKinds.ControlPTZ,
            Command.CommandKinds.UpdateAlarm,
            Command.CommandKinds.AcknowledgeAlarm,
            Command.CommandKinds.ExecuteAccessControlCommand,
            Command.CommandKinds.RegisterForNotifications,
            Command.CommandKinds.SetRegisteredDevicesState,
            Command.CommandKinds.SetServerConfiguration,
            Command.CommandKinds.SendInvitationInternal,
            Command.CommandKinds.CreateInvestigation,
            Command.CommandKinds.DeleteInvestigation,
            Command.CommandKinds.UpdateInvestigation,
            Command.CommandKinds.CancelInvestigationUpdate,
            Command.CommandKinds.UpdateInvestigationData,
            Command.CommandKinds.StartInvestigationExport,
            Command.CommandKinds.DeleteInvestigationExport,
            Command.CommandKinds.GetTileServers
        };

        /// <summary>
        /// Keyed by command kind; most entries set only RequiredInputParams,
        /// CanSkipIfChannelIsClosed and ProcessingContext. Properties an entry leaves out keep
        /// whatever defaults CommandMetaData gives them, unlike the fallback in GetCommandMetaData,
        /// which sets all of them except UnsanitizedParameters. The initializer uses indexer
        /// syntax, so a kind listed twice does not throw; the later entry silently replaces the
        /// earlier one. Required parameter names are matched exactly against input dictionary keys,
        /// e.g. RequestStream needs a "SignalType" key. GetDefaultProfile and SaveConfiguration
        /// carry limits of 50 for "Name" and 10000 for "Description", and GetPtzPresets carries 500
        /// for "X".
        /// </summary>
        public static readonly Dictionary<Command.CommandKinds, CommandMetaData> CommandsMetaData = new Dictionary<Command.CommandKinds, CommandMetaData>
        {
            [Command.CommandKinds.Unknown] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible },
            [Command.CommandKinds.Connect] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.SyncOnly, CommandPriority = CommandPriority.High, RelatedCommands = DisconnectRelatedGroup },
            [Command.CommandKinds.Disconnect] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = new Command.CommandKinds[] {}},
            [Command.CommandKinds.RequestStream] = new CommandMetaData { RequiredInputParams = new string[] {"SignalType"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.RequestActivation] = new CommandMetaData { RequiredInputParams = new string[] { "VideoId"}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands=new Command.CommandKinds[] {} },
            [Command.CommandKinds.RequestImage] = new CommandMetaData { RequiredInputParams = new string[] { "VideoId"}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible },
            [Command.CommandKinds.MethodInvokeRequest] = new CommandMetaData { RequiredInputParams = new string[] { "SignalType", "MethodType" }, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetViews] = new CommandMetaData { RequiredInputParams = new string[] {"ViewId"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetServerStatus] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible },
            [Command.CommandKinds.ControlPTZ]= new CommandMetaData { RequiredInputParams = new string[] { "CameraId"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.FastForwardToTime] = new CommandMetaData { RequiredInputParams = new string[] { "CameraId"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.SyncOnly},
            [Command.CommandKinds.GetLiveVideos] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetAllViewsAndCameras] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands= new Command.CommandKinds[] {} },
            [Command.CommandKinds.GetEvents] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible },
            [Command.CommandKinds.ApplySetting] = new CommandMetaData { RequiredInputParams = new string[] { "ObjectId", "TriggerType"}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, CommandPriority = CommandPriority.High},
            [Command.CommandKinds.SetConfiguration] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.SyncOnly, CommandPriority = CommandPriority.High, RelatedCommands=new Command.CommandKinds[] {}},
            [Command.CommandKinds.GetConfiguration] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.SyncOnly, CommandPriority = CommandPriority.High, RelatedCommands=new Command.CommandKinds[] {}},
            [Command.CommandKinds.GetDefaultProfile] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, 
                MaxParameterLengths = new Dictionary<string, int> {["Name"] = 50, ["Description"]=10000}, UnsanitizedParameters = new List<string>{"Name","Description"}},
            [Command.CommandKinds.SaveConfiguration] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, CommandPriority = CommandPriority.Low,
                 MaxParameterLengths = new Dictionary<string, int> {["Name"] = 50, ["Description"]=10000}, UnsanitizedParameters = new List<string>{"Name","Description"} },
            [Command.CommandKinds.GetSharingProfiles] = new CommandMetaData { RequiredInputParams = new string [] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, CommandPriority = CommandPriority.Low},
            [Command.CommandKinds.RegisterForNotifications] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.ExportInvestigation] = new CommandMetaData() {RequiredInputParams = new[] {"ExportId"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.UpdateInvestigationData] = new CommandMetaData() {RequiredInputParams = new[] {"FileName", "FileSize"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetExportStatus] = new CommandMetaData() {RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetOutputList] = new CommandMetaData { RequiredInputParams = new string[] {"CameraId"}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.SyncOnly, CommandPriority = CommandPriority.High,
                RelatedCommands = new Command.CommandKinds[] {}},
            [Command.CommandKinds.GetHardwareDevicesList] = new CommandMetaData { RequiredInputParams = new string[] {"CameraId"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetAlarmList] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = AlarmsCommandsGroup },
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.UpdateAlarm] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = AlarmsCommandsGroup, CommandPriority = CommandPriority.High },
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetAlarmDataSettings] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = AlarmsCommandsGroup },
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetPermittedUsers] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true,
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = AlarmsCommandsGroup },
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.AcknowledgeAlarm] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = AlarmsCommandsGroup, CommandPriority = CommandPriority.High},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetPtzPresets] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = new Command.CommandKinds[] {}, CommandPriority = CommandPriority.High,
                MaxParameterLengths = new Dictionary<string, int> {["X"] = 500}},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetAccessControlCommands] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, 
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = new Command.CommandKinds[] {}, CommandPriority = CommandPriority.High},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.ExecuteAccessControlCommand] = new CommandMetaData { RequiredInputParams = new string[] {"AccessControlSystemId", "AccessControlDoorId"}, 
                CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetBookmarkSettings] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.CreateBookmark] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.UpdateBookmark] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.DeleteBookmark] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetPlaybackPeriod] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetServerConfiguration] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SetServerConfiguration] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SendInvitationInternal] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetAccessRequestNotificationDetailsList] = new CommandMetaData { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, 
                ProcessingContext = ProcessingContext.SyncOnly, CommandPriority = CommandPriority.High, RelatedCommands = new Command.CommandKinds[] {}},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SetRegisteredDevicesState] = new CommandMetaData { RequiredInputParams = new string[] {"CameraId"}, CanSkipIfChannelIsClosed = true, 
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.CreateInvestigation] = new CommandMetaData { RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.UpdateInvestigation] = new CommandMetaData { RequiredInputParams = new string[]{"ItemId"}, CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = UpdateInvestigationGroup},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.CancelInvestigationUpdate] = new CommandMetaData { RequiredInputParams = new string[]{"ItemId"}, CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.SyncOnly, RelatedCommands = UpdateInvestigationGroup},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.DeleteInvestigation] = new CommandMetaData { RequiredInputParams = new string[]{"ItemId"}, CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.StartInvestigation] = new CommandMetaData { RequiredInputParams = new string[]{"ItemId"}, CanSkipIfChannelIsClosed = true,
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.StopInvestigation] = new CommandMetaData { RequiredInputParams = new string[]{"ItemId"}, CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.StartInvestigationExport] = new CommandMetaData { RequiredInputParams = new string[]{"InvestigationId", "ExportType"}, 
                CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.DeleteInvestigationExport] = new CommandMetaData { RequiredInputParams = new string[]{"InvestigationId", "ExportType"}, 
                CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SearchApp] = new CommandMetaData { RequiredInputParams = new string[]{"ServerId", "Slc", "SmartConnectEnabled"}, 
                CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, CommandPriority = CommandPriority.High},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SmartConnectResponse] = new CommandMetaData { RequiredInputParams = new string[]{"ServerId", "Slc", "Timestamp"},
                CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SendSmartConnectInformation] = new CommandMetaData { RequiredInputParams = new string[]{"ServerId", "DeviceId"},
                CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.SendInvitation] = new CommandMetaData { RequiredInputParams = new string[]{"Emails"},
                CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible, CommandPriority = CommandPriority.High},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetTileServers] = new CommandMetaData
                { RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetEnforcedLogoutTime] = new CommandMetaData
                { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = false, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.VerifySecondStepVerificationCode] = new CommandMetaData
                { RequiredInputParams = new string[]{"SecondStepAuthenticationPin"},
                    CanSkipIfChannelIsClosed = true,
                    ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetMapCommand] = new CommandMetaData
                { RequiredInputParams = new string[]{"MapId", "MapTimestamp"}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetMaps] = new CommandMetaData()
                { RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetRelatedCamerasCommand] = new CommandMetaData()
                { RequiredInputParams = new string[]{"ItemKind"},CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetSmartMapMetadataCommand] = new CommandMetaData{RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetSmartMapTilesCommand] = new CommandMetaData{RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [Command.CommandKinds.GetSmartMapCommand] = new CommandMetaData{RequiredInputParams = new string[]{}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible},
            [VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.UsageReport] = new CommandMetaData
                { RequiredInputParams = new string[] {}, CanSkipIfChannelIsClosed = true, ProcessingContext = ProcessingContext.AsyncPossible}
        };

        /// <summary>
        /// Returns the shared table entry when the kind is listed, otherwise a fresh default.
        /// Callers therefore never get null, and code that reads RequiredInputParams,
        /// CommandPriority and the other properties needs no null check on the returned object.
        /// </summary>
        public static CommandMetaData GetCommandMetaData(Command.CommandKinds commandKind)
        {
            // ContainsKey followed by the indexer does two lookups, but the table is never written
            // in this class, so the entry cannot disappear between them.
            if(CommandsMetaData.ContainsKey(commandKind))
            {
                return CommandsMetaData[commandKind];
            }

            // The fallback is a new object per call, so changing it affects no other caller. Its
            // settings are the most restrictive ones used in the table: the command may not be
            // skipped, must run synchronously, has no required parameters or related kinds, and
            // gets Low priority. For example, a kind missing from the table sorts with Low
            // priority and passes the mandatory-parameter check with no keys at all.
            return new CommandMetaData()
            {
                RequiredInputParams = new string[] { },
                CanSkipIfChannelIsClosed = false,
                ProcessingContext = ProcessingContext.SyncOnly,
                CommandPriority = CommandPriority.Low,
                RelatedCommands = new Command.CommandKinds[] {},
                MaxParameterLengths = new Dictionary<string, int> { },
            };
        }

        /// <summary>
        /// True when the kind's metadata lists at least one required input name. Kinds missing from
        /// the table give false through the empty fallback array. For example, RequestStream gives
        /// true and GetLiveVideos gives false.
        /// </summary>
        public static bool DoesCommandHasRequiredParams(Command.CommandKinds commandKind)
        {            
            // Any() reads the metadata as stored, so an entry whose RequiredInputParams was left
            // null would throw here rather than return false. Every table entry and the fallback
            // set it.
            return GetCommandMetaData(commandKind).RequiredInputParams.Any();            
        }

        /// <summary>
        /// Checks the command common params.
        /// </summary>
        /// <param name="tComEntry"> Communication entry</param>
        /// <param name="szChannelID"> Current channel ID</param>
        public static ErrorCodes CheckCommandCommonParams(CommunicationEntry tComEntry, string szChannelID = null)
        {
            // Any exception inside, such as from a null tComEntry or a null input dictionary, is
            // logged and turned into ErrorCodes.Unknown, so the caller always gets a code back and
            // never an exception.
            try
            {
                // Checked before the result is set, so in this case no command result is written,
                // since there is no command to write it on.
                if (tComEntry.Command == null)
                {
                    return ErrorCodes.Unknown;  // No command
                }
                Command command = tComEntry.Command;

                // Marks the command as failed up front so that every early return below leaves
                // ResultError in place without setting it again. Only the path that passes all
                // checks reaches the point where ResultOk is set.
                command.SetCommandResult(Command.CommandResultTypes.ResultError);

                // Only entries whose type is Command are validated further; any other type is
                // rejected with BadCommandType.
                if (command.GetCommandType() != Command.CommandTypes.Command)
                {
                    return ErrorCodes.BadCommandType;
                }

                // Unknown is rejected here even though the table has an Unknown entry, so that
                // entry's settings never reach the mandatory-parameter check below.
                if (command.GetCommandKind() == Command.CommandKinds.Unknown)
                {
                    return ErrorCodes.BadCommandKind;
                }


                // Connect is exempt from the connection-ID check, so a Connect entry passes
                // whatever its ConnectionId and szChannelID are. Every other kind must carry the
                // current channel's ID.
                if (command.GetCommandKind() != Command.CommandKinds.Connect)
                {
                    // Plain string equality, case-sensitive. With the default szChannelID of null,
                    // a non-Connect entry passes only when its own ConnectionId is also null. For
                    // example, ID "abc" against channel "ABC" fails with WrongConnectionID.
                    if (tComEntry.ConnectionId != szChannelID)
                    {
                        command.ErrorString = "Wrong connection ID";
                        return ErrorCodes.WrongConnectionID;
                    }
                }

                // Mandatory parameters are looked up in the command's input parameters only.
                Dictionary<string, string> dictionary = command.GetDictionary(Command.ParamsType.Input);

                // Uses GetCommandMetaData, so a kind missing from the table falls back to an empty
                // list and passes this stage with no parameters at all.
                string[] mandatoryParams = GetCommandMetaData(command.GetCommandKind()).RequiredInputParams.ToArray();

                // Stops at the first missing name in table order, so the error string and the log
                // name only that one. For example, MethodInvokeRequest without both keys reports
                // "SignalType", not "MethodType".
                foreach (string szMadratoryFld in mandatoryParams)
                {
                    // Presence of the key is enough; an empty or whitespace value counts as
                    // supplied.
                    if (!dictionary.ContainsKey(szMadratoryFld))
                    {
                        command.ErrorString = "Missing mandatory input parameter:  : " + szMadratoryFld;
                        Logger.Instance.Log(LogContent.Error, "CommunicationCommands.CheckCommandCommonParams - foreach (string szMadratoryFld) ", "Missing field: " + szMadratoryFld);
                        return ErrorCodes.MissingInputParameter;
                    }
                }

                // Reached only after the type, kind, connection-ID and mandatory-parameter checks
                // all pass; this flips the ResultError set at the start to ResultOk.
                command.SetCommandResult(Command.CommandResultTypes.ResultOk);
                return ErrorCodes.Ok;
            }
            catch (System.Exception ex)
            {
                // The exception message is logged and the caller gets ErrorCodes.Unknown. The
                // command result keeps ResultError if the exception came after it was set.
                Logger.Instance.Log(LogContent.Error, "CommunicationCommands.CheckCommandCommonParams", ex.Message);
                return ErrorCodes.Unknown;
            }
        }

        // Authorization commands
        // ------------------------------

        public static void SetAuthorization(Dictionary<string, string> dictionary, string param, bool enabled)
        {            
            // Stores the flag as the text "Yes" or "No", replacing any value already under the
            // key. GetAuthorization reads it back.
            dictionary[param] = enabled ? "Yes" : "No";            
        }

        /// <summary>
        /// Reads a flag written by SetAuthorization. A missing key gives false.
        /// </summary>
        public static bool GetAuthorization(Dictionary<string, string> dictionary, string param)
        {
            bool authorized = false;
            if (dictionary.ContainsKey(param))
            {
                // Only the exact, case-sensitive text "Yes" counts as authorized. "yes", "No", an
                // empty string or any other value give false.
                authorized = (dictionary[param] == "Yes");
            }

            return authorized;
        }

        /// <summary>
        /// Shaped as a Comparison delegate, so it can be passed to List.Sort or similar to order
        /// communication entries by their commands' priorities. It compares only the Command of
        /// each entry.
        /// </summary>
        public static int CommEntryPriorityComparer(CommunicationEntry first, CommunicationEntry second)
        {
            return CommandPriorityComparer(first.Command, second.Command);
        }

        /// <summary>
        /// Compares only the metadata priority of each command's kind. Two commands with the same
        /// priority compare as 0, so their relative order after sorting depends on the sort
        /// algorithm used.
        /// </summary>
        public static int CommandPriorityComparer(Command first, Command second)
        {
            // Subtracting the enum's underlying integers gives the sign a Comparison needs:
            // negative when first's value is smaller. An ascending sort therefore puts the smaller
            // underlying value first. Whether High or Low comes first depends on how the
            // CommandPriority enum numbers them.
            return (int)GetCommandPriority(first) - (int)GetCommandPriority(second);
        }

        public static CommandPriority GetCommandPriority(CommunicationEntry commEntry)
        {
            return GetCommandPriority(commEntry.Command);
        }

        /// <summary>
        /// Kinds missing from the table get Low through the fallback metadata. Listed kinds that
        /// leave CommandPriority unset get whatever default CommandMetaData gives that property.
        /// </summary>
        public static CommandPriority GetCommandPriority(Command command)
        {
            return GetCommandMetaData(command.GetCommandKind()).CommandPriority;
        }
    }
}
