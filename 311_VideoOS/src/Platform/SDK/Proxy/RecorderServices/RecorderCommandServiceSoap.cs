using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Proxy.RecorderServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ConfigurationName="VideoOS.Platform.SDK.Proxy.RecorderServices.RecorderCommandServiceSoap")]
    internal interface RecorderCommandServiceSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<int> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZMoveAbsolute(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute", ReplyAction="*")]
        System.Threading.Tasks.Task PTZMoveAbsoluteAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZMoveRelative(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative", ReplyAction="*")]
        System.Threading.Tasks.Task PTZMoveRelativeAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZMoveHome(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome", ReplyAction="*")]
        System.Threading.Tasks.Task PTZMoveHomeAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZMoveStart(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart", ReplyAction="*")]
        System.Threading.Tasks.Task PTZMoveStartAsync(string token, System.Guid deviceId, PTZArgs ptzArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZMoveStop(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop", ReplyAction="*")]
        System.Threading.Tasks.Task PTZMoveStopAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZCenter(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter", ReplyAction="*")]
        System.Threading.Tasks.Task PTZCenterAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZRectangle(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle", ReplyAction="*")]
        System.Threading.Tasks.Task PTZRectangleAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZArgs PTZGetAbsolutePosition(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition", ReplyAction="*")]
        System.Threading.Tasks.Task<PTZArgs> PTZGetAbsolutePositionAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZExtendedManualSession", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZExtendedManualSession(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZExtendedManualSession", ReplyAction="*")]
        System.Threading.Tasks.Task PTZExtendedManualSessionAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetSessionInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PtzSessionInfo PTZGetSessionInfo(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetSessionInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<PtzSessionInfo> PTZGetSessionInfoAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReserveSession", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZReserveSession(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReserveSession", ReplyAction="*")]
        System.Threading.Tasks.Task PTZReserveSessionAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReleaseSession", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZReleaseSession(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReleaseSession", ReplyAction="*")]
        System.Threading.Tasks.Task PTZReleaseSessionAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZActivatePatrollingSchema", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZActivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingSchemaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZActivatePatrollingSchema", ReplyAction="*")]
        System.Threading.Tasks.Task PTZActivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingSchemaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZDeactivatePatrollingSchema", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PTZDeactivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingSchemaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZDeactivatePatrollingSchema", ReplyAction="*")]
        System.Threading.Tasks.Task PTZDeactivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingSchemaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] PresetGetList(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> PresetGetListAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PresetMoveTo(string token, System.Guid deviceId, string presetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo", ReplyAction="*")]
        System.Threading.Tasks.Task PresetMoveToAsync(string token, System.Guid deviceId, string presetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void PresetSet(string token, System.Guid deviceId, string presetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet", ReplyAction="*")]
        System.Threading.Tasks.Task PresetSetAsync(string token, System.Guid deviceId, string presetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void OutputActivate(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate", ReplyAction="*")]
        System.Threading.Tasks.Task OutputActivateAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void OutputDeactivate(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate", ReplyAction="*")]
        System.Threading.Tasks.Task OutputDeactivateAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void OutputTrigger(string token, System.Guid deviceId, TimeDuration duration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger", ReplyAction="*")]
        System.Threading.Tasks.Task OutputTriggerAsync(string token, System.Guid deviceId, TimeDuration duration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IOState OutputGetState(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState", ReplyAction="*")]
        System.Threading.Tasks.Task<IOState> OutputGetStateAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequenceType[] SequencesGetTypes(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes", ReplyAction="*")]
        System.Threading.Tasks.Task<SequenceType[]> SequencesGetTypesAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequenceEntry[] SequencesGet(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet", ReplyAction="*")]
        System.Threading.Tasks.Task<SequenceEntry[]> SequencesGetAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequenceEntry[] SequencesGetAround(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround", ReplyAction="*")]
        System.Threading.Tasks.Task<SequenceEntry[]> SequencesGetAroundAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequenceEntry[] SequencesGetAroundWithSpan(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan", ReplyAction="*")]
        System.Threading.Tasks.Task<SequenceEntry[]> SequencesGetAroundWithSpanAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetRetentionTimeLimit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.DateTime GetRetentionTimeLimit(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetRetentionTimeLimit", ReplyAction="*")]
        System.Threading.Tasks.Task<System.DateTime> GetRetentionTimeLimitAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TimeLineInformationData[] TimeLineInformationGet(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet", ReplyAction="*")]
        System.Threading.Tasks.Task<TimeLineInformationData[]> TimeLineInformationGetAsync(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Guid SmartSearchStart(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Guid> SmartSearchStartAsync(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SmartSearchCancel(string token, System.Guid smartSearchId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel", ReplyAction="*")]
        System.Threading.Tasks.Task SmartSearchCancelAsync(string token, System.Guid smartSearchId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchStatus SmartSearchGetStatus(string token, System.Guid smartSearchId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<SmartSearchStatus> SmartSearchGetStatusAsync(string token, System.Guid smartSearchId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchResult SmartSearchGetResult(string token, System.Guid smartSearchId, bool continueSearch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult", ReplyAction="*")]
        System.Threading.Tasks.Task<SmartSearchResult> SmartSearchGetResultAsync(string token, System.Guid smartSearchId, bool continueSearch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGData JPEGGetAt(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt", ReplyAction="*")]
        System.Threading.Tasks.Task<JPEGData> JPEGGetAtAsync(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGData JPEGGetAtOrBefore(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore", ReplyAction="*")]
        System.Threading.Tasks.Task<JPEGData> JPEGGetAtOrBeforeAsync(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGData JPEGGetAtOrAfter(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter", ReplyAction="*")]
        System.Threading.Tasks.Task<JPEGData> JPEGGetAtOrAfterAsync(string token, System.Guid deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetLive", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGData JPEGGetLive(string token, System.Guid deviceId, int maxWidth, int maxHeight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetLive", ReplyAction="*")]
        System.Threading.Tasks.Task<JPEGData> JPEGGetLiveAsync(string token, System.Guid deviceId, int maxWidth, int maxHeight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IOState InputGetState(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState", ReplyAction="*")]
        System.Threading.Tasks.Task<IOState> InputGetStateAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool StartRecording(string token, System.Guid deviceId, long recordingTimeMicroSeconds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> StartRecordingAsync(string token, System.Guid deviceId, long recordingTimeMicroSeconds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SendDriverCommand(string token, System.Guid deviceId, string command);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand", ReplyAction="*")]
        System.Threading.Tasks.Task SendDriverCommandAsync(string token, System.Guid deviceId, string command);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommandWithResponse", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SendDriverCommandWithResponse(string token, System.Guid deviceId, string command, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommandWithResponse", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SendDriverCommandWithResponseAsync(string token, System.Guid deviceId, string command, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MulticastInfo[] MulticastStart(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart", ReplyAction="*")]
        System.Threading.Tasks.Task<MulticastInfo[]> MulticastStartAsync(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void MulticastContinue(string token, System.Guid[] multicastSessionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue", ReplyAction="*")]
        System.Threading.Tasks.Task MulticastContinueAsync(string token, System.Guid[] multicastSessionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void MulticastStop(string token, System.Guid[] multicastSessionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop", ReplyAction="*")]
        System.Threading.Tasks.Task MulticastStopAsync(string token, System.Guid[] multicastSessionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/IsManualRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ManualRecordingInfo[] IsManualRecording(string token, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/IsManualRecording", ReplyAction="*")]
        System.Threading.Tasks.Task<ManualRecordingInfo[]> IsManualRecordingAsync(string token, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartManualRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ManualRecordingResult[] StartManualRecording(string token, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartManualRecording", ReplyAction="*")]
        System.Threading.Tasks.Task<ManualRecordingResult[]> StartManualRecordingAsync(string token, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StopManualRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ManualRecordingResult[] StopManualRecording(string token, System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StopManualRecording", ReplyAction="*")]
        System.Threading.Tasks.Task<ManualRecordingResult[]> StopManualRecordingAsync(string token, System.Guid[] deviceIds);
    }
}
