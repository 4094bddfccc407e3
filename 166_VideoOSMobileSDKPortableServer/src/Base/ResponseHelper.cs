/*
 * Each class here wraps a completed Command in a typed response. The base constructor first copies
 * the shared output parameters and error fields. The subclass constructor then pulls its own
 * payload from a command property, from the Items list or from the output-parameter dictionary.
 * SendNotificationResponse and SendHeartbeatResponse fall back to defaults when their payload is
 * absent, while others index keys or Items[0] directly and rely on the server having filled them.
 * Values are set once in the constructor and exposed through private setters, so callers read them
 * without further parsing.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.SDK.Portable.Version;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Used from IConnection.ProcessResult(), which is returning a response object
    /// that could be either GetServerStatusResponse, GetThumbnailResponse or GetSubItemsResponse for instance.
    /// </summary>
    public class GetThumbnailResponse : BaseCommandResponse
    {
        public byte[] Thumbnail { get; private set; }

        public GetThumbnailResponse(Command command) : base(command)
        {
            var dic = command.GetDictionary(Command.ParamsType.OutputParams);
            // A thumbnail carried as a command object takes precedence over one encoded in the
            // output parameters; if neither is present, Thumbnail stays null.
            if (command.Thumbnail != null)
            {
                Thumbnail = command.Thumbnail.ToByteArray();
            }
            else if (dic.ContainsKey("Thumbnail"))
            {
                // Used only when the command has no Thumbnail object, converting the string stored
                // under the "Thumbnail" key.
                Thumbnail = Mobile.Portable.MetaChannel.CommEntries.Thumbnail.ToByteArray(dic["Thumbnail"]);
            }
        }
    }

    public class GetSubItemsResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets the sub elements of a specific item.
        /// </summary>
        public SubViews SubItems { get; private set; }

        public GetSubItemsResponse(Command command) : base(command)
        {
            // Exposes the command's SubViews without further parsing; a null value stays null.
            SubItems = command.SubViews;
        }
    }

    public class GetAllItemsResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets all elements
        /// </summary>
        public ViewGroupTree AllSubItems { get; private set; }

        public GetAllItemsResponse(Command command)
            : base(command)
        {
            // Only the first entry of Items becomes the tree; an empty Items list makes this index
            // access throw, so the command must carry at least one item.
            AllSubItems = SerializableViewGroupTree.GetViewGroupTree(command.Items[0]);
        }
    }

    /// <summary>
    /// Used as result type from <see cref="GetServerStatus"/>
    /// </summary>
    public class GetServerStatusResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets the server status
        /// </summary>
        public ServerStatus Status { get; private set; }

        public GetServerStatusResponse(Command command) : base(command)
        {
            Status = command.SrvStatus;
        }
    }

    /// <summary>
    /// Used as result type from <see cref="GetRecordingTime"/>
    /// </summary>
    public class GetRecordingTimeResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets the recording time.
        /// </summary>
        public System.DateTime RecordingTime { get; private set; }

        public GetRecordingTimeResponse(Command command) : base(command)
        {
            var dic = command.GetDictionary(Command.ParamsType.OutputParams);
            // When "Time" is absent, RecordingTime keeps the default DateTime value,
            // DateTime.MinValue.
            if (dic.ContainsKey("Time"))
            {
                RecordingTime = TimeConverter.FromString(dic["Time"]);
            }
        }
    }

    public class GetPtzPresetsResponse : BaseCommandResponse
    {
        public List<string> Presets { get; private set; }

        public GetPtzPresetsResponse(Command command) : base(command)
        {
            // The list always exists, so callers get an empty list rather than null when nothing
            // matches.
            Presets = new List<string>();
            // Collects the value of every output parameter whose name starts with "PtzPreset", in
            // list order, so names such as PtzPreset0 and PtzPreset1 each add one preset.
            var ptzPresets = command.OutputParams.Where(x => x.ParamName.StartsWith("PtzPreset"));
            foreach (var preset in ptzPresets)
                Presets.Add(preset.ParamValue);
        }
    }

    public class StartExportResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets an Id of export request.
        /// </summary>
        public System.Guid ExportId { get; private set; }

        public StartExportResponse(Command command) : base(command)
        {
            // Reads "ExportId" without a key check, so a missing key throws KeyNotFoundException
            // and a malformed value throws from the Guid constructor.
            ExportId = new System.Guid(command.GetDictionary(Command.ParamsType.OutputParams)["ExportId"]);
        }
    }

    public class GetExportResponse:BaseCommandResponse
    {
        /// <summary>
        /// retrieved information about export.
        /// </summary>
        public IEnumerable<Export> Exports { get; private set; }

        public GetExportResponse(Command command) : base (command)
        {
            // Requires command.Exports to be non-null, since its ExportsList is read directly.
            Exports = command.Exports.ExportsList;
        }
    }

    public class GetConfigurationResponse : BaseCommandResponse
    {
        public ConfigurationItem ConfigurationItem { get; private set; }

        public GetConfigurationResponse(Command command) : base(command)
        {
            ConfigurationItem = command.Configuration;
        }
    }

    /// <summary>
    /// Help class to parse Camera Capabilities from OutputParams dictionary
    /// </summary>
    public class CameraCapabilitiesResponse : BaseCommandResponse
    {
        /// <summary>
        /// Instance of the camera capabilities
        /// </summary>
        public CameraCapabilities Capabilities { get; private set; }

        public CameraCapabilitiesResponse(Command command)
            : base(command)
        {
            // The capabilities object starts empty and is filled only from the output-parameter
            // dictionary; no other command field is consulted.
            Capabilities = new CameraCapabilities();
            Dictionary<string, string> dic = command.ConvertToDictionary(Command.ParamsType.OutputParams);
            Capabilities.InitFromCommand(dic); //just collect it from the output params
        }
    }

    public class GetActionsResponse : BaseCommandResponse
    {
        public List<OEHeaderGroup> OeHeaderGroups { get; private set; }

        public GetActionsResponse(Command command) : base(command)
        {
            OeHeaderGroups = command.OutputsAndEvents;
        }
    }

    public class GetSequencesResponse : BaseCommandResponse
    {
        /// <summary>
        /// Gets a list of sequences
        /// </summary>
        public IEnumerable<Sequence> Sequences { get; private set; }

        public GetSequencesResponse(Command command) : base(command)
        {
            // Requires command.Sequences to be non-null, since SequenceList is read from it
            // directly.
            Sequences = command.Sequences.SequenceList;
        }
    }

    public class GetMapItemResponse : BaseCommandResponse
    {
        public Mobile.Portable.Maps.MapItem Map { get; private set; }
        public GetMapItemResponse(Command command)
            : base(command)
        {
            // Unlike GetAllItemsResponse, this uses FirstOrDefault, so an empty Items list passes
            // the default value to GetMapItem instead of throwing here.
            Map = SerializableMap.GetMapItem(command.Items.FirstOrDefault());
        }
    }

    /// <summary>
    /// Used as result type from <see cref="GetAlarmList"/>
    /// </summary>
    public class GetAlarmListResponse : BaseCommandResponse
    {
        /// <summary>
        /// Detailed list of alarms as return from the GetAlarmList operation
        /// </summary>
        public IEnumerable<AlarmLineDetail> Alarms { get; private set; }

        public GetAlarmListResponse(Command command) : base(command)
        {
            // Passes the whole Items list rather than a single entry, leaving its interpretation
            // to SerializableAlarm.
            Alarms = SerializableAlarm.GetAlarmLinesDetail(command.Items);
        }
    }

    public class GetAlarmDataSettingsResponse : BaseCommandResponse
    {
        /// <summary>
        /// Detailed Alarm Data setting as return as response to the GetAlarmDataSetting Operation
        /// </summary>
        public AlarmDataSettingsDetail AlarmDataSettings { get; private set; }

        public GetAlarmDataSettingsResponse(Command command) : base(command)
        {
            AlarmDataSettings = SerializableAlarmDataSettings.GetAlarmDataSettings(command.Items);
        }
    }


    public class GetPermittedUsersResponse : BaseCommandResponse
    {
        /// <summary>
        /// List of the permitted users.
        /// </summary>
        public List<string> PermittedUsersList { get; private set; }

        public GetPermittedUsersResponse(Command command) : base(command)
        {
            // Produces one user name per item, in Items order, read from each item's "Username"
            // property.
            PermittedUsersList = command.Items.Select(item => item.Properties["Username"]).ToList();
        }
    }

    public class RegisterForNotificationsResponse : BaseCommandResponse
    {

        /// <summary>
        /// Only the shared fields from the base class are filled; there is no extra payload.
        /// </summary>
        public RegisterForNotificationsResponse(Command command) : base(command)
        {
            
        }
    }

    public class SendNotificationResponse : BaseCommandResponse
    {
        public NotificationParamsHelper.NotificationResult OperationResult { get; private set; }

        public SendNotificationResponse(Command command) : base(command)
        {
            // Starts as UnexpectedError, so a missing or empty OutputParams, or one without
            // "Result", still yields a defined result instead of the enum's first value.
            OperationResult = NotificationParamsHelper.NotificationResult.UnexpectedError;

            // Checking null first lets Count and ContainsKey run only on an existing dictionary.
            if (OutputParams == null ||
                OutputParams.Count < 1 ||
                !OutputParams.ContainsKey("Result"))
            {
                return;
            }

            // The text under "Result" is converted by EnumsHelper into a NotificationResult,
            // replacing the default.
            OperationResult = EnumsHelper.EnumConverter<NotificationParamsHelper.NotificationResult>(OutputParams["Result"]);
        }
    }

    public class SendHeartbeatResponse : BaseCommandResponse
    {
        public HeartbeatResponse OperationResult { get; private set; }

        public SendHeartbeatResponse(Command command) : base(command)
        {
            // Any exception while reading Items[0] or converting it, including an empty Items
            // list, is caught, so a bad payload does not make construction fail.
            try
            {
                OperationResult = SerializableHeartBeatResponse.GetHeartbeatResponse(command.Items[0]);
            }
            catch (System.Exception )
            {
                // The fallback response carries only HeartbeatResult set to UnexpectedError; its
                // other members keep their defaults.
                OperationResult = new HeartbeatResponse() { HeartbeatResult = HeartbeatResult.UnexpectedError };
            }
        }
    }

    public class GetRegisteredDevicesResponse : BaseCommandResponse
    {
        public List<RegisteredDevice> RegisteredDevices { get; private set; }

        public GetRegisteredDevicesResponse(Command command)
            :base(command)
        {
            // Requires command.RegisteredDevices to be non-null, since its list is read directly.
            RegisteredDevices = command.RegisteredDevices.RegisteredDevicesList;
        }
    }
}
