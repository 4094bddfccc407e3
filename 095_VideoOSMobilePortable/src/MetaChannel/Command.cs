/*
 * Represents one request, response or processing message of the meta channel as an object that
 * XmlSerializer and Json.NET both map to and from the same element names. The message type,
 * command kind and result are held as private enum fields and reach the serializers only as
 * strings, each translated through a lookup array indexed by the enum's numeric value. Parameters
 * travel as lists of Parameter objects. GetDictionary builds and caches a name-to-value view of a
 * list, and ConvertFromDictionary writes that cached view back into the list. Each new instance
 * takes its sequence number from the shared counter in CommandNumberHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// A new instance has a sequence number and empty parameter lists; every other payload member
    /// stays null until a caller or a deserializer fills it.
    /// </summary>
    public class Command
    {
        /******* Attributes of commands *******/
        public const string CommandNumberXmlAttribute = "SequenceId"; 

        /******* XML nodes of commands *******/
        public const string CommandTypeXmlNode = "Type";
        public const string CommandNameXmlNode = "Name";
        public const string InputParamsArrayXmlNode = "InputParams";
        public const string OutputParamsArrayXmlNode = "OutputParams";
        public const string ParamsElementXmlNode = "Param";
        public const string ResultTypeXmlNode = "Result";
        public const string ErrorStringXmlNode = "ErrorString";
        public const string ErrorCodeXmlNode = "ErrorCode";

        public const string ServerStatusXmlNode = "ServerStatus";
        public const string SequencesXmlNode = "Sequences";
        public const string ExportsXmlNode = "Exports";
        public const string RegisteredDevicesXmlNode = "RegisteredDevices";
        public const string ConfigurationXmlNode = "ConfigurationItem";

        /************** Command type is specified with this enum ************/
        public enum CommandTypes
        {
            Unknown = 0,
            Command = 1,
            Response = 2,
            Processing = 3
        };

        /// <summary>
        /// Indexed by CommandTypes, so the order must match the enum: index 0 pairs with Unknown,
        /// and CommandTypes.Command is sent and read as "Request", not "Command".
        /// </summary>
        public static readonly string[] CommandStrings = new string[] { "", "Request", "Response", "Processing" };


        /// <summary>
        /// The sequence id is a string on the wire; the constructor fills it from a numeric
        /// counter, and deserialization overwrites it with the incoming value.
        /// </summary>
        [JsonProperty("SequenceId")]
        [XmlAttribute(AttributeName = CommandNumberXmlAttribute)]

        public string CommandNumber;


        /// <summary>
        /// These fields are not serialized directly; CommandType and CommandName carry them as
        /// text. Both start at 0, which is Unknown, on a new instance.
        /// </summary>
        private CommandTypes _commandType;
        private CommandKinds _commandKind;

        [JsonProperty("SubItems")]
        [XmlElement(ElementName = "SubItems")]
        public SubViews SubViews;

        [JsonProperty("Thumbnail")]
        [XmlElement(ElementName = "Thumbnail")]
        public Thumbnail Thumbnail;

        [JsonProperty("OEHeaderGroup")]
        [XmlElement(ElementName = "OEHeaderGroup")]
        public List<OEHeaderGroup> OutputsAndEvents;

        [JsonProperty("Type")]
        [XmlElement(ElementName = CommandTypeXmlNode)]
        public string CommandType
        {
            // The enum is cast to an array index, so a value outside 0 to 3 passed to
            // SetCommandType would make this getter throw IndexOutOfRangeException.
            get { return CommandStrings[(int)_commandType]; }
            set
            {
                // A string that is not in CommandStrings leaves the type Unknown, because the
                // match uses case-sensitive ==; for example "request" does not match "Request".
                _commandType = CommandTypes.Unknown;
               
                for (int b = 0; b < CommandStrings.Count(); b++)
                {
                    if (CommandStrings[b] == value)
                    {
                        _commandType = (CommandTypes)b;
                        break;
                    }
                }
            }
        }

        public CommandTypes GetCommandType()
        {
            return _commandType;
        }
        public string SetCommandType(CommandTypes type)
        {
            _commandType = type;

            // Returns the wire string for the new type; for example CommandTypes.Response gives
            // "Response".
            return CommandStrings[(int)_commandType];
        }


        public static string[] CommandKindStrings
        {
            get
            {
                // The array is built on first use and then reused, and all instances share it.
                if (_commandKindStrings == null)
                {
                    InitializeCommandKindStrings(out _commandKindStrings);
                }

                return _commandKindStrings;
            }
        }

        private static void InitializeCommandKindStrings(out string[] commandKindStrings)
        {
            // Sized CommandLast + 1 (113 entries) so that every value from 0 to 112 works as an
            // index. The values must stay contiguous: a gap would leave a null entry, and a value
            // above CommandLast would fall outside the array.
            commandKindStrings = new string[(int)CommandKinds.CommandLast + 1];
            foreach (CommandKinds kind in Enum.GetValues(typeof(CommandKinds)))
            {
                // Each slot holds the text that EnumsHelper.GetDescription returns for that
                // member, and CommandName sends and matches this text rather than the member
                // identifier.
                commandKindStrings[(int)kind] = EnumsHelper.GetDescription(kind);
            }
        }

        private static string[] _commandKindStrings = null;

        /// <summary>
        /// Several Description texts differ from their member names: SendHeartbeat carries
        /// "SendHeartBeat", and the two SecondStepVerificationCode members carry
        /// "...SecondStepAuthenticationPin".
        /// </summary>
        public enum CommandKinds
        {
            //each item in the enum requires a specific description attribute
            [Description("")]
            Unknown = 0,
            [Description("Connect")]
            Connect = 1,
            [Description("LogIn")]
            LogIn = 2,
            [Description("Disconnect")]
            Disconnect = 3,
            [Description("LiveMessage")]
            LiveMessage = 4,
            [Description("RequestStream")]
            RequestStream = 5,
            [Description("ChangeStream")]
            ChangeStream = 6,
            [Description("CloseStream")]
            CloseStream = 7,
            [Description("RequestAudioStream")]
            RequestAudioStream = 8,
            [Description("RequestAudioStreamIn")]
            RequestAudioStreamIn = 9,
            [Description("RequestAudioPush")]
            RequestAudioPush = 10,
            [Description("GetViews")]
            GetViews = 11,
            [Description("GetAllViewsAndCameras")]
            GetAllViewsAndCameras = 12,
            [Description("GetThumbnail")]
            GetThumbnail = 13,
            [Description("GetThumbnailByTime")]
            GetThumbnailByTime = 14,
            [Description("GetServerStatus")]
            GetServerStatus = 15,
            [Description("GetSequences")]
            GetSequences = 16,
            [Description("GetRecordingTime")]
            GetRecordingTime = 17,
            [Description("GetPtzPresets")]
            GetPtzPresets = 18,
            [Description("GetItems")]
            GetItems = 19,
            [Description("GetOutputsAndEvents")]
            GetOutputsAndEvents = 20,
            [Description("RequestActivation")]
            RequestActivation = 21,
            [Description("CreateBookmark")]
            CreateBookmark = 22,
            [Description("UpdateBookmark")]
            UpdateBookmark = 23,
            [Description("DeleteBookmark")]
            DeleteBookmark = 24,
            [Description("GetBookmarks")]
            GetBookmarks = 25,
            [Description("RequestBookmarkCreation")]
            RequestBookmarkCreation = 26,
            [Description("GetExport")]
            GetExport = 27,
            [Description("CreateExportDownloadLink")]
            CreateExportDownloadLink = 28,
            [Description("RequestFootageStream")]
            RequestFootageStream = 29,
            [Description("ApplySetting")]
            ApplySetting = 30,
            [Description("GetConfiguration")]
            GetConfiguration = 31,
            [Description("SetConfiguration")]
            SetConfiguration = 32,
            [Description("GetCapabilities")]
            GetCapabilities = 33,
            [Description("ControlPTZ")]
            ControlPTZ = 34,
            [Description("RequestChallenges")]
            RequestChallenges = 35,
            [Description("GetAlarmList")]
            GetAlarmList = 36,
            [Description("UpdateAlarm")]
            UpdateAlarm = 37,
            [Description("GetAlarmDataSettings")]
            GetAlarmDataSettings = 38,
            [Description("GetPermittedUsers")] 
            GetPermittedUsers = 39,
            [Description("AcknowledgeAlarm")]
            AcknowledgeAlarm = 40,
            [Description("GetAccessControlEvents")]
            GetAccessControlEvents = 41,
            [Description("GetAccessRequestEvents")]
            GetAccessRequestEvents = 42,
            [Description("ExecuteAccessControlCommand")]
            ExecuteAccessControlCommand = 43,
            [Description("GetAccessControlDoors")]
            GetAccessControlDoors = 44,
            [Description("GetAccessControlDoorStates")]
            GetAccessControlDoorStates = 45,
            [Description("GetAccessRequestEventTypes")]
            GetAccessRequestEventTypes = 46,
            [Description("GetAccessControlSystems")]
            GetAccessControlSystems = 47,
            [Description("GetAccessControlDoorCategories")]
            GetAccessControlDoorCategories = 48,
            [Description("GetAccessControlDoorTypes")]
            GetAccessControlDoorTypes = 49,
            [Description("GetAccessControlEventCategories")]
            GetAccessControlEventCategories = 50,
            [Description("RegisterForNotifications")]
            RegisterForNotifications = 51,
            [Description("SendNotification")]
            SendNotification = 52,
            [Description("GetRegisteredDevices")]
            GetRegisteredDevices = 53,
            [Description("SetRegisteredDevicesState")]
            SetRegisteredDevicesState = 54,
            [Description("SendHeartBeat")]
            SendHeartbeat = 55,
            [Description("GetServerConfiguration")]
            GetServerConfiguration = 56,
            [Description("SetServerConfiguration")]
            SetServerConfiguration = 57,
            [Description("CheckServerAccessibility")]
            CheckServerAccessibility = 58,
            [Description("SendInvitation")]
            SendInvitation = 59,
            [Description("SendInvitationInternal")]
            SendInvitationInternal = 60,
            [Description("GetInvitationLinks")]
            GetInvitationLinks = 61,
            [Description("CreatePlaybackController")]
            CreatePlaybackController = 62,
            [Description("ChangeMultipleStreams")]
            ChangeMultipleStreams = 63,
            [Description("GetInvestigation")]
            GetInvestigation = 64,
            [Description("CreateInvestigation")]
            CreateInvestigation = 65,
            [Description("DeleteInvestigation")]
            DeleteInvestigation = 66,
            [Description("UpdateInvestigation")]
            UpdateInvestigation = 67,
            [Description("CancelInvestigationUpdate")]
            CancelInvestigationUpdate = 68,
            [Description("UpdateInvestigationData")]         
            UpdateInvestigationData = 69,
            [Description("StartInvestigationExport")]  
            StartInvestigationExport = 70,
            [Description("DeleteInvestigationExport")]  
            DeleteInvestigationExport = 71,
            [Description("GetChangesStateId")]  
            GetChangesStateId = 72,
            [Description("GetMapItem")]  
            GetMapItem = 73,
            [Description("ValidateMapItem")]  
            ValidateMapItem = 74,
            [Description("GetMaps")]  
            GetMaps = 75,
            [Description("GetGisMapCameras")]  
            GetGisMapCameras = 76,
            [Description("GetGisMapLocations")] 
            GetGisMapLocations = 77,
            [Description("GetOsmServerAddresses")] 
            GetOsmServerAddresses = 78,
            [Description("GetBanners")] 
            GetBanners = 79,
            [Description("ControlCarousel")] 
            ControlCarousel = 80,
            [Description("RequestSecondStepAuthenticationPin")] 
            RequestSecondStepVerificationCode = 81,
            [Description("VerifySecondStepAuthenticationPin")] 
            VerifySecondStepVerificationCode = 82,
            [Description("GetTileServers")] 
            GetTileServers = 83,
            [Description("ExportInvestigation")]
            ExportInvestigation = 84,
            [Description("FastForwardToTime")]
            FastForwardToTime = 85,
            [Description("GetAccessControlCommands")]
            GetAccessControlCommands = 86,
            [Description("GetAccessRequestNotificationDetailsList")]
            GetAccessRequestNotificationDetailsList = 87,
            [Description("GetBookmarkSettings")]
            GetBookmarkSettings = 88,
            [Description("GetDefaultProfile")]
            GetDefaultProfile = 89,
            [Description("GetEnforcedLogoutTime")]
            GetEnforcedLogoutTime = 90,
            [Description("GetEvents")]
            GetEvents = 91,
            [Description("GetExportStatus")]
            GetExportStatus = 92,
            [Description("GetHardwareDevicesList")]
            GetHardwareDevicesList = 93,
            [Description("GetLiveVideos")]
            GetLiveVideos = 94,
            [Description("GetMapCommand")]
            GetMapCommand = 95,
            [Description("GetOutputList")]
            GetOutputList = 96,
            [Description("GetPlaybackPeriod")]
            GetPlaybackPeriod = 97,
            [Description("GetRelatedCamerasCommand")]
            GetRelatedCamerasCommand = 98,
            [Description("GetSharingProfiles")]
            GetSharingProfiles = 99,
            [Description("GetSmartMapCommand")]
            GetSmartMapCommand = 100,
            [Description("GetSmartMapMetadataCommand")]
            GetSmartMapMetadataCommand = 101,
            [Description("GetSmartMapTilesCommand")]
            GetSmartMapTilesCommand = 102,
            [Description("MethodInvokeRequest")]
            MethodInvokeRequest = 103,
            [Description("RequestImage")]
            RequestImage = 104,
            [Description("SaveConfiguration")]
            SaveConfiguration = 105,
            [Description("SearchApp")]
            SearchApp = 106,
            [Description("SendSmartConnectInformation")]
            SendSmartConnectInformation = 107,
            [Description("SmartConnectResponse")]
            SmartConnectResponse = 108,
            [Description("StartInvestigation")]
            StartInvestigation = 109,
            [Description("StopInvestigation")]
            StopInvestigation = 110,
            [Description("UsageReport")]
            UsageReport = 111,

            /// <summary>
            /// This member sets the size of CommandKindStrings, so a new kind has to go before it,
            /// with CommandLast's value raised so that the array grows to include it.
            /// </summary>
            [Description("")]
            CommandLast = 112
        };


        [JsonProperty("Name")]
        [XmlElement(ElementName = CommandNameXmlNode)]
        public string CommandName
        {
            get { return CommandKindStrings[(int)_commandKind]; }
            set
            {
                // Matching ignores case, so "login" and "LOGIN" both give LogIn (2). An unmatched
                // name leaves the kind Unknown and does not throw.
                _commandKind = CommandKinds.Unknown;
                // The scan starts at index 0 and stops at the first match, so if two descriptions
                // were equal apart from case, the lower value would win.
                for (int b = 0; b < CommandKindStrings.Count(); b++)
                {
                    if (string.Compare(CommandKindStrings[b], value, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        _commandKind = (CommandKinds)b;
                        break;
                    }
                }
            }
        }


        public CommandKinds GetCommandKind()
        {
            return _commandKind;
        }

        public string SetCommandKind(CommandKinds kind)
        {
            _commandKind = kind;

            // Uses the same indexing as the CommandName getter, so the value must lie between 0
            // and CommandLast.
            return CommandKindStrings[(int)_commandKind];
        }
       

        [JsonProperty("InputParams")]
        [XmlArray(InputParamsArrayXmlNode), XmlArrayItem(ParamsElementXmlNode)]
        public List<Parameter> InputParams { get; set; }

        [JsonProperty("OutputParams")]
        [XmlArray(OutputParamsArrayXmlNode), XmlArrayItem(ParamsElementXmlNode)]
        public List<Parameter> OutputParams { get; set; }


        [JsonProperty("ServerStatus")]
        [XmlElement(ElementName = ServerStatusXmlNode)]
        public CommEntries.ServerStatus SrvStatus { get; set; }


        [JsonProperty("Sequences")]
        [XmlElement(ElementName = SequencesXmlNode)]
        public Sequences Sequences { get; set; }

        [JsonProperty("Exports")]
        [XmlElement(ElementName = ExportsXmlNode)]
        public Exports Exports { get; set; }

        [JsonProperty("RegisteredDevices")]
        [XmlElement(ElementName = RegisteredDevicesXmlNode)]
        public RegisteredDevices RegisteredDevices { get; set; }

        /// <summary>
        /// Get Items - both dictionaries and configurations are sent as items
        /// </summary>
        [JsonProperty("Items")]
        [XmlArray("Items"), XmlArrayItem("Item")]
        public List<SerializableItem> Items { get; set; }
        public IEnumerable<SerializableItem> GetItems()
        {
            // When Items is null this returns a fresh empty list without storing it, so anything
            // added to that result is not kept on the command.
            return Items ?? new List<SerializableItem>();

        }

        /// <summary>
        /// Get and Set Configuration Items
        /// </summary>
        [JsonProperty("ConfigurationItem")]
        [XmlElement(ElementName = ConfigurationXmlNode)]
        public ConfigurationItem Configuration { get; set; }

        /// <summary>
        /// Helper routine of the command result
        /// </summary>
        [JsonProperty("Result")]
        [XmlElement(ElementName = ResultTypeXmlNode)]
        public string CommandResult
        {
            // _commandResult defaults to ResultOk (0), so a new command reports "OK" until
            // something sets an error.
            get { return CommandResultStrings[(int)_commandResult]; }
            set
            {
                // Unknown text counts as an error. string.Compare here is case-sensitive, so "ok"
                // gives ResultError, and so does null.
                _commandResult = CommandResultTypes.ResultError;
                for (int b = 0; b < CommandResultStrings.Count(); b++)
                {
                    if (string.Compare(CommandResultStrings[b], value) == 0)
                    {
                        _commandResult = (CommandResultTypes) b;
                        break;
                    }
                }
            }
        }

        public CommandResultTypes GetCommandResultType()
        {
            return _commandResult;
        }

        public string SetCommandResult(CommandResultTypes result)
        {
            _commandResult = result;

            return CommandResultStrings[(int)_commandResult];
        }

        private CommandResultTypes _commandResult;

        /// <summary>
        /// Indexed by CommandResultTypes, so "OK" must stay at index 0 and "Error" at index 1.
        /// </summary>
        public static readonly string[] CommandResultStrings = new string[] {"OK", "Error"};

        public enum CommandResultTypes
        {
            ResultOk = 0,
            ResultError = 1,
            /// <summary>
            /// The aliases share the numeric values, so Ok and ResultOk are interchangeable in
            /// comparisons and both map to "OK".
            /// </summary>
            Ok = ResultOk,
            Error = ResultError
        };

        /// <summary>
        /// The rights that a VMS item's Authorization holds (keys), and their two values.
        /// </summary>
        public enum Authorization
        {
            Live,
            Playback,
            PTZ,
            Preset,
            Sequences,
            Exports,
            ExportAvi,
            ExportJpeg,
            ExportDatabase,
            Yes,
            No
        }

        /// <summary>
        /// Error string in case of an failed command
        /// </summary>
        [JsonProperty("ErrorString")]
        [XmlElement(ElementName = ErrorStringXmlNode)]
        public string ErrorString { get; set; }

        /// <summary>
        /// Error code in case of an failed command
        /// </summary>
        [JsonProperty("ErrorCode")]
        [XmlElement(ElementName = ErrorCodeXmlNode)]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Sets the error fields in the command
        /// </summary>
        public void SetErrorCode(ErrorCodes code)
        {
            // The code is stored as the decimal number of the enum value, which is the form
            // GetErrorCode parses back.
            ErrorCode = ((int)code).ToString();
            // Only a failure changes the result. Passing Ok leaves an earlier ResultError in
            // place, so it does not clear an error.
            if (code != ErrorCodes.Ok)
            {
                SetCommandResult(CommandResultTypes.ResultError);
            }
        }

        /// <summary>
        /// Gets the error code of the command
        /// </summary>
        public ErrorCodes GetErrorCode()
        {
            int codev;
            ErrorCodes code = ErrorCodes.Unknown;
            // When ErrorCode is null or not an integer, the result field decides the number: an OK
            // command gives 0 and a failed one gives int.MaxValue. Either number is then checked
            // against ErrorCodes like any parsed value.
            if (!int.TryParse(ErrorCode, out codev))
            {
                // default error codes:
                codev = GetCommandResultType() == CommandResultTypes.ResultOk ? 0 : int.MaxValue;
            }
            // A number that matches no ErrorCodes member gives ErrorCodes.Unknown; for example
            // "9999" returns Unknown unless ErrorCodes defines that value.
            if (Enum.IsDefined(typeof(ErrorCodes), codev))
            {
                code = (ErrorCodes)codev;
            }
            return code;
        }
       
        /// <summary>
        /// Initializes an empty command object
        /// </summary>
        public Command()
        {
            // The lists start empty rather than null. ConvertToDictionary enumerates them and
            // ConvertFromDictionary clears them, and both would throw on null.
            InputParams = new List<Parameter>();
            OutputParams = new List<Parameter>();
            // Takes the next value of the static counter in CommandNumberHelper, which starts at
            // 0. Deserialization also runs this constructor, so it advances the counter before the
            // incoming SequenceId replaces the value.
            CommandNumber = CommandNumberHelper.CommandNumber.ToString();
            LogCommand = false;
        }

        /// <summary>
        /// The aliases all equal Output, so any of these server names selects the output list in
        /// the switches below. Only a value outside Input and Output reaches their default
        /// branches.
        /// </summary>
        public enum ParamsType
        {
            Input,
            Output,
            // The server's names of the response's parameters.
            OUT = Output,
            InitParams = Output,
            ReturnParameter = Output,
            ReadOnlyParameters = Output
        };

        /// <summary>
        /// Converts the parameters
        /// </summary>
        /// <param name="tType">Type of parameters</param>
        /// <returns>The parameters as a dictionary</returns>
        public Dictionary<string, string> ConvertToDictionary(ParamsType tType = ParamsType.Input)
        {
            Dictionary<string, string> dict;
            List<Parameter> paramList;
            switch (tType)
            {
                case ParamsType.Input:
                    // Each call replaces the cached dictionary, so the cache reflects the list as
                    // it is now. A dictionary obtained earlier from GetDictionary is then no
                    // longer the one that ConvertFromDictionary reads.
                    InputDictionary = new Dictionary<string, string>(); ;
                    dict = InputDictionary;
                    paramList = InputParams;
                    break;
                case ParamsType.Output:
                    OutputDictionary = new Dictionary<string, string>(); ;
                    dict = OutputDictionary;
                    paramList = OutputParams;
                    break;
                default:
                    // Any other type gets a throwaway empty dictionary that is not cached.
                    dict = new Dictionary<string, string>();
                    paramList = new List<Parameter>();
                    break;
            }
            foreach (Parameter p in paramList)
            {
                // Duplicate names collapse to the last value in list order, and a null value
                // becomes an empty string; for example a=1 followed by a=null gives a mapped to
                // "".
                dict[p.ParamName] = p.ParamValue ?? string.Empty;
            }
            return dict;
        }

        public List<Parameter> ConvertFromDictionary(ParamsType tType = ParamsType.Input)
        {
            List<Parameter> paramList;
            Dictionary<string, string> dict;
            switch (tType)
            {
                case ParamsType.Input:
                    // Both lists are cleared first, so converting replaces the parameters already
                    // there.
                    InputParams.Clear();
                    paramList = InputParams;
                    dict = InputDictionary;
                    break;
                case ParamsType.Output:
                    OutputParams.Clear();
                    paramList = OutputParams;
                    dict = OutputDictionary;
                    break;
               default:
                    paramList = new List<Parameter>();
                    dict = new Dictionary<string, string>();
                    break;                
            }
            // If the dictionary was never built, the list is left empty after the clear.
            if (dict != null)
            {
                if (paramList != null)
                {
                    // The order of the rebuilt parameters comes from enumerating the dictionary,
                    // so it is not guaranteed to match the original list order.
                    foreach (string name in dict.Keys)
                    {
                        paramList.Add(new Parameter(name, dict[name]));
                    }
                }
            }
            // For Input and Output this is the command's own list, now refilled; for any other
            // type it is a new empty list.
            return paramList;
        }

        /// <summary>
        /// Getter to retrieve a dictionary from a command
        /// </summary>
        public Dictionary<string, string> GetDictionary(ParamsType tType = ParamsType.Input)
        {
            Dictionary<string, string> values;
            switch (tType)
            {
                case ParamsType.Input:
                    // The cache is built only once, so later edits to InputParams are not seen
                    // here until ConvertToDictionary is called again.
                    if (InputDictionary == null)
                    {
                        ConvertToDictionary(ParamsType.Input);
                    }
                    // The cached instance itself is returned, so edits made to it are what
                    // ConvertFromDictionary later writes back into InputParams.
                    values = InputDictionary;
                    break;
                case ParamsType.Output:
                    if (OutputDictionary == null)
                    {
                        // Output follows the same rules: it is built once and the live cache is
                        // returned.
                        this.ConvertToDictionary(ParamsType.Output);
                    }
                    values = OutputDictionary;
                    break;
                default:
                    values = new Dictionary<string, string>();
                    break;
            }
            return values;
        }

        /// <summary>
        /// These caches back GetDictionary. They stay null until the first conversion, and
        /// ConvertFromDictionary treats null as nothing to copy.
        /// </summary>
        private Dictionary<string, string> InputDictionary { get; set; }
        private Dictionary<string,string> OutputDictionary { get; set; }

        /// <summary>
        /// Excluded from XML output; the constructor sets it to false.
        /// </summary>
        [XmlIgnore]
        public bool LogCommand { get; set; }

        [XmlIgnore]
        public IEnumerable<string> LogStrings { get; set; }

        #region Add processing state
        // If a command type is CommandTypes.Processing
        // it has a parameter in input "ProcessingMessage" that is set
        // to "True" when the command is properly received and the processing has started.

            private bool? _bProcessMessage;
            /// <summary>
            /// The parse is marked done even when the key is missing, so a missing
            /// "ProcessingMessage" gives null on every later read without checking again.
            /// </summary>
            private bool _bProcessMessageParsed = false;

            [XmlIgnore]
            public bool? ProcessMessage
            {
                get
                {
                    if (!_bProcessMessageParsed)
                    {
                        // Reads the cached input dictionary and builds it if needed, so the value
                        // reflects InputParams as they were at that first build.
                        Dictionary<string, string> values = GetDictionary(ParamsType.Input);
                        if (values.ContainsKey("ProcessingMessage"))
                            _bProcessMessage = ParamsHelper.BoolConvertion(values["ProcessingMessage"]);
                        _bProcessMessageParsed = true;
                    }
                    // The value stays cached for the life of the object, so changing the input
                    // parameters afterwards does not change what this returns.
                    return _bProcessMessage;
                }
            }

            #endregion



    }
}
