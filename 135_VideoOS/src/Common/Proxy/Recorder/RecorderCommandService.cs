// The recording server's command service (SOAP over WCF): its contract and the client that the
// legacy command service keeps one of per recorder. Operations as the client calls them; the
// service answers in the data types of RecorderCommandData.cs.
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.Common.Proxy.Recorder {
    
    /// <summary>
    /// The Namespace has to match the server's, because it qualifies the elements of every request
    /// and reply body. ConfigurationName is the key WCF uses to look up endpoint settings in a
    /// configuration file. RecorderCommandServiceClient passes its binding and address in code and
    /// so needs no such entry. Each operation is declared twice: a blocking form and a
    /// Task-returning form of the same call.
    /// </summary>
    [ServiceContract(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ConfigurationName="RecorderCommandServiceSoap")]
    public interface RecorderCommandServiceSoap {
        
        /// <summary>
        /// The Action string is what the server dispatches on, so it must stay identical to the
        /// server's value; a change still compiles but makes the call fail at run time.
        /// XmlSerializerFormat makes WCF write the parameters and read the reply with XmlSerializer
        /// rather than the data-contract serializer. SupportFaults lets fault details be read in
        /// the same format.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate")]
        [XmlSerializerFormat(SupportFaults=true)]
        void OutputActivate(string token, System.Guid deviceId);
        
        /// <summary>
        /// Carries no serializer attribute of its own. The shared Action and the Async-suffixed
        /// name pair it with OutputActivate as one operation, so both forms send the same message.
        /// The Task completes when the reply arrives or faults when the call fails.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate")]
        Task OutputActivateAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Same shape as OutputActivate, with only the Action differing, so the method name alone
        /// decides which command the server receives for the device.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate")]
        [XmlSerializerFormat(SupportFaults=true)]
        void OutputDeactivate(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate")]
        Task OutputDeactivateAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The TimeDuration is a type from the data file; it is passed through unchanged, so any
        /// unit conversion happens before the call.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger")]
        [XmlSerializerFormat(SupportFaults=true)]
        void OutputTrigger(string token, System.Guid deviceId, TimeDuration duration);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger")]
        Task OutputTriggerAsync(string token, System.Guid deviceId, TimeDuration duration);
        
        /// <summary>
        /// Returns the IOState the server sends back, built by XmlSerializer from the reply body.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState")]
        [XmlSerializerFormat(SupportFaults=true)]
        IOState OutputGetState(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState")]
        Task<IOState> OutputGetStateAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Has the same signature as OutputGetState and differs only by Action. Calling one in
        /// place of the other compiles and queries the other kind of port on the same device id.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState")]
        [XmlSerializerFormat(SupportFaults=true)]
        IOState InputGetState(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState")]
        Task<IOState> InputGetStateAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// All five numbers are plain doubles matched by position. A swap, such as centerX with
        /// refWidth, compiles silently and sends a different request. Nothing on the client side
        /// scales or range-checks them, so any conversion from view coordinates has to be done by
        /// the caller.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZCenter(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter")]
        Task PTZCenterAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        
        /// <summary>
        /// The edge order is left, top, bottom, right, with bottom before right. For a box from
        /// (10, 20) to (110, 80) on a 640 by 480 reference, the call is PTZRectangle(token, id,
        /// 640, 480, 10, 20, 80, 110). Passing right third, as in the usual left-top-right-bottom
        /// order, still compiles.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZRectangle(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle")]
        Task PTZRectangleAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right);
        
        /// <summary>
        /// PTZArgs is shared by the absolute, relative and continuous moves. Which of these the
        /// values mean is decided by the operation chosen, not by the object.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZMoveAbsolute(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute")]
        Task PTZMoveAbsoluteAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        /// <summary>
        /// The same PTZArgs type as the absolute move, sent under a different Action.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZMoveRelative(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative")]
        Task PTZMoveRelativeAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        /// <summary>
        /// Also takes PTZArgs. It is paired on the contract with PTZMoveStop, which takes no
        /// movement arguments at all.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZMoveStart(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart")]
        Task PTZMoveStartAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        /// <summary>
        /// Only the token and device id are sent, so the request carries no handle to a particular
        /// earlier PTZMoveStart.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZMoveStop(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop")]
        Task PTZMoveStopAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Takes no position: the request carries only the token and device id.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZMoveHome(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome")]
        Task PTZMoveHomeAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The returned type is the same one PTZMoveAbsolute accepts, so a value read here can be
        /// handed to that call without conversion.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition")]
        [XmlSerializerFormat(SupportFaults=true)]
        PTZArgs PTZGetAbsolutePosition(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition")]
        Task<PTZArgs> PTZGetAbsolutePositionAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The request carries no session id; the token and device id are everything that
        /// identifies the session to the server.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReserveSession")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZReserveSession(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReserveSession")]
        Task PTZReserveSessionAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Takes the same pair of values as PTZReserveSession and returns nothing. Whether a
        /// release took effect can be read back with PTZGetSessionInfo.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReleaseSession")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZReleaseSession(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReleaseSession")]
        Task PTZReleaseSessionAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Another session call keyed by token and device id alone, with no reply data.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZExtendedManualSession")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZExtendedManualSession(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZExtendedManualSession")]
        Task PTZExtendedManualSessionAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The only session operation that returns data; PtzSessionInfo is one of the data types
        /// this contract uses.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetSessionInfo")]
        [XmlSerializerFormat(SupportFaults=true)]
        PtzSessionInfo PTZGetSessionInfo(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetSessionInfo")]
        Task<PtzSessionInfo> PTZGetSessionInfoAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The profile is chosen by Guid. The device id and the profile id are both Guids, so
        /// passing them in swapped order compiles.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZActivatePatrollingSchema")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZActivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZActivatePatrollingSchema")]
        Task PTZActivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId);
        
        /// <summary>
        /// Takes the same profile id as the activate call, so a caller that stops a patrol needs
        /// the id it started with.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZDeactivatePatrollingSchema")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PTZDeactivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZDeactivatePatrollingSchema")]
        Task PTZDeactivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId);
        
        /// <summary>
        /// Returns the preset names as a string array; those names are what PresetMoveTo and
        /// PresetSet take.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList")]
        [XmlSerializerFormat(SupportFaults=true)]
        string[] PresetGetList(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList")]
        Task<string[]> PresetGetListAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// The preset is chosen by name, not by index. The string is sent as given, so case and
        /// spelling must match what the server knows.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PresetMoveTo(string token, System.Guid deviceId, string presetName);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo")]
        Task PresetMoveToAsync(string token, System.Guid deviceId, string presetName);
        
        /// <summary>
        /// Has the same parameters as PresetMoveTo and differs only by Action. Mixing the two up
        /// overwrites a preset instead of moving to it, with no compile error.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet")]
        [XmlSerializerFormat(SupportFaults=true)]
        void PresetSet(string token, System.Guid deviceId, string presetName);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet")]
        Task PresetSetAsync(string token, System.Guid deviceId, string presetName);
        
        /// <summary>
        /// The command text is sent verbatim inside the SOAP body, and XmlSerializer escapes any
        /// XML characters in it. No reply data comes back.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SendDriverCommand(string token, System.Guid deviceId, string command);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand")]
        Task SendDriverCommandAsync(string token, System.Guid deviceId, string command);
        
        /// <summary>
        /// Adds a separate parameter string and returns the server's answer as a string. Both
        /// strings are carried as text, with no parsing on the client side.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommandWithResponse")]
        [XmlSerializerFormat(SupportFaults=true)]
        string SendDriverCommandWithResponse(string token, System.Guid deviceId, string command, string parameter);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommandWithResponse")]
        Task<string> SendDriverCommandWithResponseAsync(string token, System.Guid deviceId, string command, string parameter);
        
        /// <summary>
        /// The three JPEG operations share one signature and differ only by Action. The method
        /// picked decides how the server matches the requested time. The client does not convert
        /// the DateTime, so its Kind decides how XmlSerializer writes it: Utc with a Z suffix,
        /// Local with an offset, Unspecified with neither.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt")]
        [XmlSerializerFormat(SupportFaults=true)]
        JPEGData JPEGGetAt(string token, System.Guid deviceId, System.DateTime time);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt")]
        Task<JPEGData> JPEGGetAtAsync(string token, System.Guid deviceId, System.DateTime time);
        
        /// <summary>
        /// Same request as JPEGGetAt under another Action.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore")]
        [XmlSerializerFormat(SupportFaults=true)]
        JPEGData JPEGGetAtOrBefore(string token, System.Guid deviceId, System.DateTime time);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore")]
        Task<JPEGData> JPEGGetAtOrBeforeAsync(string token, System.Guid deviceId, System.DateTime time);
        
        /// <summary>
        /// Same request as JPEGGetAt under another Action.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter")]
        [XmlSerializerFormat(SupportFaults=true)]
        JPEGData JPEGGetAtOrAfter(string token, System.Guid deviceId, System.DateTime time);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter")]
        Task<JPEGData> JPEGGetAtOrAfterAsync(string token, System.Guid deviceId, System.DateTime time);
        
        /// <summary>
        /// Lists the sequence types for a device. The later sequence calls take a type as a bare
        /// Guid rather than as a SequenceType object.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes")]
        [XmlSerializerFormat(SupportFaults=true)]
        SequenceType[] SequencesGetTypes(string token, System.Guid deviceId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes")]
        Task<SequenceType[]> SequencesGetTypesAsync(string token, System.Guid deviceId);
        
        /// <summary>
        /// Nothing on the client checks that minTime precedes maxTime or that maxCount is positive;
        /// the values reach the server as given.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet")]
        [XmlSerializerFormat(SupportFaults=true)]
        SequenceEntry[] SequencesGet(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet")]
        Task<SequenceEntry[]> SequencesGetAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount);
        
        /// <summary>
        /// Searches around one instant with separate count limits before and after it. For example,
        /// 5 and 0 ask only for entries before centerTime.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround")]
        [XmlSerializerFormat(SupportFaults=true)]
        SequenceEntry[] SequencesGetAround(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround")]
        Task<SequenceEntry[]> SequencesGetAroundAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter);
        
        /// <summary>
        /// Each side of centerTime has two limits, a TimeDuration and a count, and they are
        /// interleaved: before-time, before-count, after-time, after-count. The two counts are both
        /// ints and the two spans are both TimeDuration, so swapping sides compiles.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan")]
        [XmlSerializerFormat(SupportFaults=true)]
        SequenceEntry[] SequencesGetAroundWithSpan(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan")]
        Task<SequenceEntry[]> SequencesGetAroundWithSpanAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        /// <summary>
        /// Starts a search and returns a Guid. The status, result and cancel calls take that Guid
        /// and no device id, so the id alone names the search afterwards.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart")]
        [XmlSerializerFormat(SupportFaults=true)]
        System.Guid SmartSearchStart(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart")]
        Task<System.Guid> SmartSearchStartAsync(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize);
        
        /// <summary>
        /// Keyed by the search id from SmartSearchStart and the token only.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus")]
        [XmlSerializerFormat(SupportFaults=true)]
        SmartSearchStatus SmartSearchGetStatus(string token, System.Guid smartSearchId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus")]
        Task<SmartSearchStatus> SmartSearchGetStatusAsync(string token, System.Guid smartSearchId);
        
        /// <summary>
        /// The continueSearch flag travels with the request. The returned SmartSearchResult is read
        /// from the reply body by XmlSerializer.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult")]
        [XmlSerializerFormat(SupportFaults=true)]
        SmartSearchResult SmartSearchGetResult(string token, System.Guid smartSearchId, bool continueSearch);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult")]
        Task<SmartSearchResult> SmartSearchGetResultAsync(string token, System.Guid smartSearchId, bool continueSearch);
        
        /// <summary>
        /// Ends a search by its id; the reply carries no data.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SmartSearchCancel(string token, System.Guid smartSearchId);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel")]
        Task SmartSearchCancelAsync(string token, System.Guid smartSearchId);
        
        /// <summary>
        /// The request is a start time, an interval and a count, plus an array of information-type
        /// Guids. For example, a begin of 10:00 with a one-minute interval and a count of 60
        /// describes the hour from 10:00.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet")]
        [XmlSerializerFormat(SupportFaults=true)]
        TimeLineInformationData[] TimeLineInformationGet(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet")]
        Task<TimeLineInformationData[]> TimeLineInformationGetAsync(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount);
        
        /// <summary>
        /// The duration is a long in microseconds. A 30-second recording is 30 × 1,000,000 =
        /// 30,000,000, and passing seconds by mistake asks for a millionth of the time. The reply
        /// is a bool.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording")]
        [XmlSerializerFormat(SupportFaults=true)]
        bool StartRecording(string token, System.Guid deviceId, long recordingTimeMicroSeconds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording")]
        Task<bool> StartRecordingAsync(string token, System.Guid deviceId, long recordingTimeMicroSeconds);
        
        /// <summary>
        /// Takes many device ids in one request and returns an array. Nothing on the client checks
        /// that the reply has one entry per id.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/IsManualRecording")]
        [XmlSerializerFormat(SupportFaults=true)]
        ManualRecordingInfo[] IsManualRecording(string token, System.Guid[] deviceIds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/IsManualRecording")]
        Task<ManualRecordingInfo[]> IsManualRecordingAsync(string token, System.Guid[] deviceIds);
        
        /// <summary>
        /// A batch call like IsManualRecording, returning ManualRecordingResult entries for the
        /// server's outcome.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartManualRecording")]
        [XmlSerializerFormat(SupportFaults=true)]
        ManualRecordingResult[] StartManualRecording(string token, System.Guid[] deviceIds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartManualRecording")]
        Task<ManualRecordingResult[]> StartManualRecordingAsync(string token, System.Guid[] deviceIds);
        
        /// <summary>
        /// Mirrors StartManualRecording with the same argument and result types.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StopManualRecording")]
        [XmlSerializerFormat(SupportFaults=true)]
        ManualRecordingResult[] StopManualRecording(string token, System.Guid[] deviceIds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StopManualRecording")]
        Task<ManualRecordingResult[]> StopManualRecordingAsync(string token, System.Guid[] deviceIds);
        
        /// <summary>
        /// Starts multicast for a batch of devices, passing the ClientCapabilities along, and
        /// returns MulticastInfo entries.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart")]
        [XmlSerializerFormat(SupportFaults=true)]
        MulticastInfo[] MulticastStart(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart")]
        Task<MulticastInfo[]> MulticastStartAsync(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities);
        
        /// <summary>
        /// Takes session ids, not device ids; both are Guid arrays, so passing the wrong array
        /// compiles.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue")]
        [XmlSerializerFormat(SupportFaults=true)]
        void MulticastContinue(string token, System.Guid[] multicastSessionIds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue")]
        Task MulticastContinueAsync(string token, System.Guid[] multicastSessionIds);
        
        /// <summary>
        /// Takes the same session ids as MulticastContinue.
        /// </summary>
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop")]
        [XmlSerializerFormat(SupportFaults=true)]
        void MulticastStop(string token, System.Guid[] multicastSessionIds);
        
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop")]
        Task MulticastStopAsync(string token, System.Guid[] multicastSessionIds);
    }
    
    /// <summary>
    /// A client of one recorder's command service, with the address it was made for.
    /// </summary>
    public interface IRecorderCommandServiceClient : RecorderCommandServiceSoap {
        
        /// <summary>
        /// The address the client was built for, kept so the owner can tell which recorder a client
        /// belongs to.
        /// </summary>
        System.Uri Uri { get; }
        
        /// <summary>
        /// Exposed so code that holds only the interface can end the channel. ClientBase's Close
        /// shuts down gracefully and throws if the channel is faulted, and a closed client cannot
        /// be used again.
        /// </summary>
        void Close();
        
        /// <summary>
        /// Tears the channel down at once. It is the ClientBase call that works on a faulted
        /// channel, where Close would throw.
        /// </summary>
        void Abort();
    }
    
    public partial class RecorderCommandServiceClient : ClientBase<RecorderCommandServiceSoap>, IRecorderCommandServiceClient {
        
        /// <summary>
        /// The same Uri yields both the binding and the endpoint address, so the security mode
        /// always follows the address's scheme.
        /// </summary>
        public RecorderCommandServiceClient(System.Uri uri) :
                base(CreateBinding(uri), new EndpointAddress(uri)) {
            // Assigned after the base constructor has run; the property is get-only, so it cannot
            // change after construction.
            Uri = uri;
        }
        
        public System.Uri Uri { get; }
        
        private static System.ServiceModel.Channels.Binding CreateBinding(System.Uri uri) {
            BasicHttpBinding binding = new BasicHttpBinding(uri.Scheme == System.Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            // Raises the received-message limit from the 65,536-byte default to int.MaxValue.
            // Without it, large replies such as JPEG data or long sequence arrays make WCF reject
            // the message.
            binding.MaxReceivedMessageSize = int.MaxValue;
            // Lifts the XML reader limits on string length, array length, depth and name-table
            // size to their maximums, so big strings and arrays in replies are not refused by the
            // reader.
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            return binding;
        }
        
        /// <summary>
        /// Like every member below it, this forwards the arguments unchanged to base.Channel.
        /// ClientBase creates that channel on first use and opens it with the first call. Faults,
        /// timeouts and communication errors are thrown to the caller as they come.
        /// </summary>
        public void OutputActivate(string token, System.Guid deviceId) {
            base.Channel.OutputActivate(token, deviceId);
        }
        
        /// <summary>
        /// Returns the channel's task without awaiting it. Errors of the call surface when the
        /// caller awaits the Task, not here.
        /// </summary>
        public Task OutputActivateAsync(string token, System.Guid deviceId) {
            return base.Channel.OutputActivateAsync(token, deviceId);
        }
        
        /// <summary>
        /// A plain pass-through to the channel, like OutputActivate.
        /// </summary>
        public void OutputDeactivate(string token, System.Guid deviceId) {
            base.Channel.OutputDeactivate(token, deviceId);
        }
        
        /// <summary>
        /// Returns the channel's task directly.
        /// </summary>
        public Task OutputDeactivateAsync(string token, System.Guid deviceId) {
            return base.Channel.OutputDeactivateAsync(token, deviceId);
        }
        
        /// <summary>
        /// Passes the TimeDuration object as given.
        /// </summary>
        public void OutputTrigger(string token, System.Guid deviceId, TimeDuration duration) {
            base.Channel.OutputTrigger(token, deviceId, duration);
        }
        
        /// <summary>
        /// The returned task completes when the server replies.
        /// </summary>
        public Task OutputTriggerAsync(string token, System.Guid deviceId, TimeDuration duration) {
            return base.Channel.OutputTriggerAsync(token, deviceId, duration);
        }
        
        /// <summary>
        /// Returns the deserialized IOState straight from the channel.
        /// </summary>
        public IOState OutputGetState(string token, System.Guid deviceId) {
            return base.Channel.OutputGetState(token, deviceId);
        }
        
        /// <summary>
        /// The Task carries the IOState when the reply arrives.
        /// </summary>
        public Task<IOState> OutputGetStateAsync(string token, System.Guid deviceId) {
            return base.Channel.OutputGetStateAsync(token, deviceId);
        }
        
        /// <summary>
        /// Same path as OutputGetState under the input Action.
        /// </summary>
        public IOState InputGetState(string token, System.Guid deviceId) {
            return base.Channel.InputGetState(token, deviceId);
        }
        
        /// <summary>
        /// Returns the channel's Task&lt;IOState&gt; unchanged.
        /// </summary>
        public Task<IOState> InputGetStateAsync(string token, System.Guid deviceId) {
            return base.Channel.InputGetStateAsync(token, deviceId);
        }
        
        /// <summary>
        /// The doubles keep their positions from the caller to the channel.
        /// </summary>
        public void PTZCenter(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom) {
            base.Channel.PTZCenter(token, deviceId, refWidth, refHeight, centerX, centerY, zoom);
        }
        
        /// <summary>
        /// Asynchronous form with the same argument order.
        /// </summary>
        public Task PTZCenterAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom) {
            return base.Channel.PTZCenterAsync(token, deviceId, refWidth, refHeight, centerX, centerY, zoom);
        }
        
        /// <summary>
        /// Keeps the left, top, bottom, right order of the contract.
        /// </summary>
        public void PTZRectangle(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right) {
            base.Channel.PTZRectangle(token, deviceId, refWidth, refHeight, left, top, bottom, right);
        }
        
        /// <summary>
        /// Asynchronous form with the same edge order.
        /// </summary>
        public Task PTZRectangleAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right) {
            return base.Channel.PTZRectangleAsync(token, deviceId, refWidth, refHeight, left, top, bottom, right);
        }
        
        /// <summary>
        /// Forwards the PTZArgs reference as given.
        /// </summary>
        public void PTZMoveAbsolute(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            base.Channel.PTZMoveAbsolute(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// The returned task ends when the move request is answered.
        /// </summary>
        public Task PTZMoveAbsoluteAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            return base.Channel.PTZMoveAbsoluteAsync(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// Forwards PTZArgs under the relative-move Action.
        /// </summary>
        public void PTZMoveRelative(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            base.Channel.PTZMoveRelative(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// Asynchronous pass-through.
        /// </summary>
        public Task PTZMoveRelativeAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            return base.Channel.PTZMoveRelativeAsync(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// Starts a move through the channel.
        /// </summary>
        public void PTZMoveStart(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            base.Channel.PTZMoveStart(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// Asynchronous start.
        /// </summary>
        public Task PTZMoveStartAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            return base.Channel.PTZMoveStartAsync(token, deviceId, ptzArgs);
        }
        
        /// <summary>
        /// Sends the stop with only the token and device id.
        /// </summary>
        public void PTZMoveStop(string token, System.Guid deviceId) {
            base.Channel.PTZMoveStop(token, deviceId);
        }
        
        /// <summary>
        /// Asynchronous stop.
        /// </summary>
        public Task PTZMoveStopAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZMoveStopAsync(token, deviceId);
        }
        
        /// <summary>
        /// Home move with no position arguments.
        /// </summary>
        public void PTZMoveHome(string token, System.Guid deviceId) {
            base.Channel.PTZMoveHome(token, deviceId);
        }
        
        /// <summary>
        /// Asynchronous home move.
        /// </summary>
        public Task PTZMoveHomeAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZMoveHomeAsync(token, deviceId);
        }
        
        /// <summary>
        /// Returns the position the server reports.
        /// </summary>
        public PTZArgs PTZGetAbsolutePosition(string token, System.Guid deviceId) {
            return base.Channel.PTZGetAbsolutePosition(token, deviceId);
        }
        
        /// <summary>
        /// The task yields the PTZArgs from the reply.
        /// </summary>
        public Task<PTZArgs> PTZGetAbsolutePositionAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZGetAbsolutePositionAsync(token, deviceId);
        }
        
        /// <summary>
        /// Reservation with no returned handle.
        /// </summary>
        public void PTZReserveSession(string token, System.Guid deviceId) {
            base.Channel.PTZReserveSession(token, deviceId);
        }
        
        /// <summary>
        /// Asynchronous reservation.
        /// </summary>
        public Task PTZReserveSessionAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZReserveSessionAsync(token, deviceId);
        }
        
        /// <summary>
        /// Release keyed by token and device id.
        /// </summary>
        public void PTZReleaseSession(string token, System.Guid deviceId) {
            base.Channel.PTZReleaseSession(token, deviceId);
        }
        
        /// <summary>
        /// Asynchronous release.
        /// </summary>
        public Task PTZReleaseSessionAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZReleaseSessionAsync(token, deviceId);
        }
        
        /// <summary>
        /// Pass-through with no reply data.
        /// </summary>
        public void PTZExtendedManualSession(string token, System.Guid deviceId) {
            base.Channel.PTZExtendedManualSession(token, deviceId);
        }
        
        /// <summary>
        /// Asynchronous pass-through.
        /// </summary>
        public Task PTZExtendedManualSessionAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZExtendedManualSessionAsync(token, deviceId);
        }
        
        /// <summary>
        /// Returns the PtzSessionInfo from the reply.
        /// </summary>
        public PtzSessionInfo PTZGetSessionInfo(string token, System.Guid deviceId) {
            return base.Channel.PTZGetSessionInfo(token, deviceId);
        }
        
        /// <summary>
        /// The task carries the session info.
        /// </summary>
        public Task<PtzSessionInfo> PTZGetSessionInfoAsync(string token, System.Guid deviceId) {
            return base.Channel.PTZGetSessionInfoAsync(token, deviceId);
        }
        
        /// <summary>
        /// Forwards the profile Guid after the device Guid.
        /// </summary>
        public void PTZActivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            base.Channel.PTZActivatePatrollingSchema(token, deviceId, patrollingProfileId);
        }
        
        /// <summary>
        /// Asynchronous activation.
        /// </summary>
        public Task PTZActivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            return base.Channel.PTZActivatePatrollingSchemaAsync(token, deviceId, patrollingProfileId);
        }
        
        /// <summary>
        /// Same argument order as activation.
        /// </summary>
        public void PTZDeactivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            base.Channel.PTZDeactivatePatrollingSchema(token, deviceId, patrollingProfileId);
        }
        
        /// <summary>
        /// Asynchronous deactivation.
        /// </summary>
        public Task PTZDeactivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            return base.Channel.PTZDeactivatePatrollingSchemaAsync(token, deviceId, patrollingProfileId);
        }
        
        /// <summary>
        /// Returns the names array the channel produces.
        /// </summary>
        public string[] PresetGetList(string token, System.Guid deviceId) {
            return base.Channel.PresetGetList(token, deviceId);
        }
        
        /// <summary>
        /// The task yields the preset names.
        /// </summary>
        public Task<string[]> PresetGetListAsync(string token, System.Guid deviceId) {
            return base.Channel.PresetGetListAsync(token, deviceId);
        }
        
        /// <summary>
        /// Sends the preset name unchanged.
        /// </summary>
        public void PresetMoveTo(string token, System.Guid deviceId, string presetName) {
            base.Channel.PresetMoveTo(token, deviceId, presetName);
        }
        
        /// <summary>
        /// Asynchronous move to a preset.
        /// </summary>
        public Task PresetMoveToAsync(string token, System.Guid deviceId, string presetName) {
            return base.Channel.PresetMoveToAsync(token, deviceId, presetName);
        }
        
        /// <summary>
        /// Stores under the given name.
        /// </summary>
        public void PresetSet(string token, System.Guid deviceId, string presetName) {
            base.Channel.PresetSet(token, deviceId, presetName);
        }
        
        /// <summary>
        /// Asynchronous store.
        /// </summary>
        public Task PresetSetAsync(string token, System.Guid deviceId, string presetName) {
            return base.Channel.PresetSetAsync(token, deviceId, presetName);
        }
        
        /// <summary>
        /// The command string is forwarded verbatim.
        /// </summary>
        public void SendDriverCommand(string token, System.Guid deviceId, string command) {
            base.Channel.SendDriverCommand(token, deviceId, command);
        }
        
        /// <summary>
        /// Asynchronous command with no reply data.
        /// </summary>
        public Task SendDriverCommandAsync(string token, System.Guid deviceId, string command) {
            return base.Channel.SendDriverCommandAsync(token, deviceId, command);
        }
        
        /// <summary>
        /// Returns the server's string answer as is.
        /// </summary>
        public string SendDriverCommandWithResponse(string token, System.Guid deviceId, string command, string parameter) {
            return base.Channel.SendDriverCommandWithResponse(token, deviceId, command, parameter);
        }
        
        /// <summary>
        /// The task yields the answer string.
        /// </summary>
        public Task<string> SendDriverCommandWithResponseAsync(string token, System.Guid deviceId, string command, string parameter) {
            return base.Channel.SendDriverCommandWithResponseAsync(token, deviceId, command, parameter);
        }
        
        /// <summary>
        /// The DateTime is passed with its Kind untouched.
        /// </summary>
        public JPEGData JPEGGetAt(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAt(token, deviceId, time);
        }
        
        /// <summary>
        /// Asynchronous form of the exact-time lookup.
        /// </summary>
        public Task<JPEGData> JPEGGetAtAsync(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAtAsync(token, deviceId, time);
        }
        
        /// <summary>
        /// Same arguments as JPEGGetAt with the at-or-before Action.
        /// </summary>
        public JPEGData JPEGGetAtOrBefore(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAtOrBefore(token, deviceId, time);
        }
        
        /// <summary>
        /// Asynchronous at-or-before lookup.
        /// </summary>
        public Task<JPEGData> JPEGGetAtOrBeforeAsync(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAtOrBeforeAsync(token, deviceId, time);
        }
        
        /// <summary>
        /// Same arguments with the at-or-after Action.
        /// </summary>
        public JPEGData JPEGGetAtOrAfter(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAtOrAfter(token, deviceId, time);
        }
        
        /// <summary>
        /// Asynchronous at-or-after lookup.
        /// </summary>
        public Task<JPEGData> JPEGGetAtOrAfterAsync(string token, System.Guid deviceId, System.DateTime time) {
            return base.Channel.JPEGGetAtOrAfterAsync(token, deviceId, time);
        }
        
        /// <summary>
        /// Returns the sequence types from the reply.
        /// </summary>
        public SequenceType[] SequencesGetTypes(string token, System.Guid deviceId) {
            return base.Channel.SequencesGetTypes(token, deviceId);
        }
        
        /// <summary>
        /// The task yields the sequence types.
        /// </summary>
        public Task<SequenceType[]> SequencesGetTypesAsync(string token, System.Guid deviceId) {
            return base.Channel.SequencesGetTypesAsync(token, deviceId);
        }
        
        /// <summary>
        /// The time range and count reach the server unchecked.
        /// </summary>
        public SequenceEntry[] SequencesGet(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount) {
            return base.Channel.SequencesGet(token, deviceId, sequenceType, minTime, maxTime, maxCount);
        }
        
        /// <summary>
        /// Asynchronous range query.
        /// </summary>
        public Task<SequenceEntry[]> SequencesGetAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount) {
            return base.Channel.SequencesGetAsync(token, deviceId, sequenceType, minTime, maxTime, maxCount);
        }
        
        /// <summary>
        /// Count limits before and after are forwarded in that order.
        /// </summary>
        public SequenceEntry[] SequencesGetAround(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter) {
            return base.Channel.SequencesGetAround(token, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter);
        }
        
        /// <summary>
        /// Asynchronous around query.
        /// </summary>
        public Task<SequenceEntry[]> SequencesGetAroundAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter) {
            return base.Channel.SequencesGetAroundAsync(token, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter);
        }
        
        /// <summary>
        /// Keeps the interleaved before and after limits in order.
        /// </summary>
        public SequenceEntry[] SequencesGetAroundWithSpan(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            return base.Channel.SequencesGetAroundWithSpan(token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        
        /// <summary>
        /// Asynchronous form with the same interleaving.
        /// </summary>
        public Task<SequenceEntry[]> SequencesGetAroundWithSpanAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            return base.Channel.SequencesGetAroundWithSpanAsync(token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        
        /// <summary>
        /// Returns the search id that the later smart-search calls take.
        /// </summary>
        public System.Guid SmartSearchStart(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize) {
            return base.Channel.SmartSearchStart(token, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize);
        }
        
        /// <summary>
        /// The task yields the search id.
        /// </summary>
        public Task<System.Guid> SmartSearchStartAsync(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize) {
            return base.Channel.SmartSearchStartAsync(token, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize);
        }
        
        /// <summary>
        /// Status lookup keyed by the search id.
        /// </summary>
        public SmartSearchStatus SmartSearchGetStatus(string token, System.Guid smartSearchId) {
            return base.Channel.SmartSearchGetStatus(token, smartSearchId);
        }
        
        /// <summary>
        /// Asynchronous status lookup.
        /// </summary>
        public Task<SmartSearchStatus> SmartSearchGetStatusAsync(string token, System.Guid smartSearchId) {
            return base.Channel.SmartSearchGetStatusAsync(token, smartSearchId);
        }
        
        /// <summary>
        /// Forwards continueSearch with the id.
        /// </summary>
        public SmartSearchResult SmartSearchGetResult(string token, System.Guid smartSearchId, bool continueSearch) {
            return base.Channel.SmartSearchGetResult(token, smartSearchId, continueSearch);
        }
        
        /// <summary>
        /// Asynchronous result fetch.
        /// </summary>
        public Task<SmartSearchResult> SmartSearchGetResultAsync(string token, System.Guid smartSearchId, bool continueSearch) {
            return base.Channel.SmartSearchGetResultAsync(token, smartSearchId, continueSearch);
        }
        
        /// <summary>
        /// Cancels by the search id.
        /// </summary>
        public void SmartSearchCancel(string token, System.Guid smartSearchId) {
            base.Channel.SmartSearchCancel(token, smartSearchId);
        }
        
        /// <summary>
        /// Asynchronous cancel.
        /// </summary>
        public Task SmartSearchCancelAsync(string token, System.Guid smartSearchId) {
            return base.Channel.SmartSearchCancelAsync(token, smartSearchId);
        }
        
        /// <summary>
        /// Forwards the type array, start, interval and count in contract order.
        /// </summary>
        public TimeLineInformationData[] TimeLineInformationGet(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount) {
            return base.Channel.TimeLineInformationGet(token, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount);
        }
        
        /// <summary>
        /// Asynchronous timeline query.
        /// </summary>
        public Task<TimeLineInformationData[]> TimeLineInformationGetAsync(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount) {
            return base.Channel.TimeLineInformationGetAsync(token, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount);
        }
        
        /// <summary>
        /// The microsecond count is passed as a long without conversion.
        /// </summary>
        public bool StartRecording(string token, System.Guid deviceId, long recordingTimeMicroSeconds) {
            return base.Channel.StartRecording(token, deviceId, recordingTimeMicroSeconds);
        }
        
        /// <summary>
        /// The task yields the server's bool.
        /// </summary>
        public Task<bool> StartRecordingAsync(string token, System.Guid deviceId, long recordingTimeMicroSeconds) {
            return base.Channel.StartRecordingAsync(token, deviceId, recordingTimeMicroSeconds);
        }
        
        /// <summary>
        /// The device id array goes out as one request.
        /// </summary>
        public ManualRecordingInfo[] IsManualRecording(string token, System.Guid[] deviceIds) {
            return base.Channel.IsManualRecording(token, deviceIds);
        }
        
        /// <summary>
        /// Asynchronous batch query.
        /// </summary>
        public Task<ManualRecordingInfo[]> IsManualRecordingAsync(string token, System.Guid[] deviceIds) {
            return base.Channel.IsManualRecordingAsync(token, deviceIds);
        }
        
        /// <summary>
        /// Batch start with one request for all ids.
        /// </summary>
        public ManualRecordingResult[] StartManualRecording(string token, System.Guid[] deviceIds) {
            return base.Channel.StartManualRecording(token, deviceIds);
        }
        
        /// <summary>
        /// Asynchronous batch start.
        /// </summary>
        public Task<ManualRecordingResult[]> StartManualRecordingAsync(string token, System.Guid[] deviceIds) {
            return base.Channel.StartManualRecordingAsync(token, deviceIds);
        }
        
        /// <summary>
        /// Batch stop mirroring the start.
        /// </summary>
        public ManualRecordingResult[] StopManualRecording(string token, System.Guid[] deviceIds) {
            return base.Channel.StopManualRecording(token, deviceIds);
        }
        
        /// <summary>
        /// Asynchronous batch stop.
        /// </summary>
        public Task<ManualRecordingResult[]> StopManualRecordingAsync(string token, System.Guid[] deviceIds) {
            return base.Channel.StopManualRecordingAsync(token, deviceIds);
        }
        
        /// <summary>
        /// Forwards the capabilities object unchanged with the id array.
        /// </summary>
        public MulticastInfo[] MulticastStart(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities) {
            return base.Channel.MulticastStart(token, deviceIds, clientCapabilities);
        }
        
        /// <summary>
        /// Asynchronous multicast start.
        /// </summary>
        public Task<MulticastInfo[]> MulticastStartAsync(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities) {
            return base.Channel.MulticastStartAsync(token, deviceIds, clientCapabilities);
        }
        
        /// <summary>
        /// Sends the session ids with no reply data.
        /// </summary>
        public void MulticastContinue(string token, System.Guid[] multicastSessionIds) {
            base.Channel.MulticastContinue(token, multicastSessionIds);
        }
        
        /// <summary>
        /// Asynchronous continue.
        /// </summary>
        public Task MulticastContinueAsync(string token, System.Guid[] multicastSessionIds) {
            return base.Channel.MulticastContinueAsync(token, multicastSessionIds);
        }
        
        /// <summary>
        /// Stops the listed sessions.
        /// </summary>
        public void MulticastStop(string token, System.Guid[] multicastSessionIds) {
            base.Channel.MulticastStop(token, multicastSessionIds);
        }
        
        /// <summary>
        /// Asynchronous stop, the last operation of the contract.
        /// </summary>
        public Task MulticastStopAsync(string token, System.Guid[] multicastSessionIds) {
            return base.Channel.MulticastStopAsync(token, multicastSessionIds);
        }
    }
}
