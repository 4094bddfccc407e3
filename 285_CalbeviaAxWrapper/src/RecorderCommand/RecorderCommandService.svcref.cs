namespace Calbevia.AxWrapper.RecorderCommand
{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ConfigurationName="RecorderCommand.RecorderCommandServiceSoap")]
    internal interface RecorderCommandServiceSoap
    {
        
        // CODEGEN: Generating message contract since element name GetVersion from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVersionResponse GetVersion(GetVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/GetVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVersionResponse EndGetVersion(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZMoveAbsolute from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZMoveAbsoluteResponse PTZMoveAbsolute(PTZMoveAbsoluteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute", ReplyAction="*")]
        System.IAsyncResult BeginPTZMoveAbsolute(PTZMoveAbsoluteRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZMoveAbsoluteResponse EndPTZMoveAbsolute(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZMoveRelative from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZMoveRelativeResponse PTZMoveRelative(PTZMoveRelativeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative", ReplyAction="*")]
        System.IAsyncResult BeginPTZMoveRelative(PTZMoveRelativeRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZMoveRelativeResponse EndPTZMoveRelative(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZMoveHome from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZMoveHomeResponse PTZMoveHome(PTZMoveHomeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome", ReplyAction="*")]
        System.IAsyncResult BeginPTZMoveHome(PTZMoveHomeRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZMoveHomeResponse EndPTZMoveHome(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZMoveStart from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZMoveStartResponse PTZMoveStart(PTZMoveStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart", ReplyAction="*")]
        System.IAsyncResult BeginPTZMoveStart(PTZMoveStartRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZMoveStartResponse EndPTZMoveStart(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZMoveStop from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZMoveStopResponse PTZMoveStop(PTZMoveStopRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop", ReplyAction="*")]
        System.IAsyncResult BeginPTZMoveStop(PTZMoveStopRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZMoveStopResponse EndPTZMoveStop(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZCenter from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZCenterResponse PTZCenter(PTZCenterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter", ReplyAction="*")]
        System.IAsyncResult BeginPTZCenter(PTZCenterRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZCenterResponse EndPTZCenter(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZRectangle from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZRectangleResponse PTZRectangle(PTZRectangleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle", ReplyAction="*")]
        System.IAsyncResult BeginPTZRectangle(PTZRectangleRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZRectangleResponse EndPTZRectangle(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PTZGetAbsolutePosition from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PTZGetAbsolutePositionResponse PTZGetAbsolutePosition(PTZGetAbsolutePositionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition", ReplyAction="*")]
        System.IAsyncResult BeginPTZGetAbsolutePosition(PTZGetAbsolutePositionRequest request, System.AsyncCallback callback, object asyncState);
        
        PTZGetAbsolutePositionResponse EndPTZGetAbsolutePosition(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PresetGetList from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PresetGetListResponse PresetGetList(PresetGetListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList", ReplyAction="*")]
        System.IAsyncResult BeginPresetGetList(PresetGetListRequest request, System.AsyncCallback callback, object asyncState);
        
        PresetGetListResponse EndPresetGetList(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PresetMoveTo from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PresetMoveToResponse PresetMoveTo(PresetMoveToRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo", ReplyAction="*")]
        System.IAsyncResult BeginPresetMoveTo(PresetMoveToRequest request, System.AsyncCallback callback, object asyncState);
        
        PresetMoveToResponse EndPresetMoveTo(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name PresetSet from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PresetSetResponse PresetSet(PresetSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet", ReplyAction="*")]
        System.IAsyncResult BeginPresetSet(PresetSetRequest request, System.AsyncCallback callback, object asyncState);
        
        PresetSetResponse EndPresetSet(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name OutputActivate from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OutputActivateResponse OutputActivate(OutputActivateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate", ReplyAction="*")]
        System.IAsyncResult BeginOutputActivate(OutputActivateRequest request, System.AsyncCallback callback, object asyncState);
        
        OutputActivateResponse EndOutputActivate(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name OutputDeactivate from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OutputDeactivateResponse OutputDeactivate(OutputDeactivateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate", ReplyAction="*")]
        System.IAsyncResult BeginOutputDeactivate(OutputDeactivateRequest request, System.AsyncCallback callback, object asyncState);
        
        OutputDeactivateResponse EndOutputDeactivate(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name OutputTrigger from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OutputTriggerResponse OutputTrigger(OutputTriggerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger", ReplyAction="*")]
        System.IAsyncResult BeginOutputTrigger(OutputTriggerRequest request, System.AsyncCallback callback, object asyncState);
        
        OutputTriggerResponse EndOutputTrigger(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name OutputGetState from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OutputGetStateResponse OutputGetState(OutputGetStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState", ReplyAction="*")]
        System.IAsyncResult BeginOutputGetState(OutputGetStateRequest request, System.AsyncCallback callback, object asyncState);
        
        OutputGetStateResponse EndOutputGetState(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SequencesGetTypes from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequencesGetTypesResponse SequencesGetTypes(SequencesGetTypesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes", ReplyAction="*")]
        System.IAsyncResult BeginSequencesGetTypes(SequencesGetTypesRequest request, System.AsyncCallback callback, object asyncState);
        
        SequencesGetTypesResponse EndSequencesGetTypes(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SequencesGet from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequencesGetResponse SequencesGet(SequencesGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet", ReplyAction="*")]
        System.IAsyncResult BeginSequencesGet(SequencesGetRequest request, System.AsyncCallback callback, object asyncState);
        
        SequencesGetResponse EndSequencesGet(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SequencesGetAround from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequencesGetAroundResponse SequencesGetAround(SequencesGetAroundRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround", ReplyAction="*")]
        System.IAsyncResult BeginSequencesGetAround(SequencesGetAroundRequest request, System.AsyncCallback callback, object asyncState);
        
        SequencesGetAroundResponse EndSequencesGetAround(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SequencesGetAroundWithSpan from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SequencesGetAroundWithSpanResponse SequencesGetAroundWithSpan(SequencesGetAroundWithSpanRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan", ReplyAction="*")]
        System.IAsyncResult BeginSequencesGetAroundWithSpan(SequencesGetAroundWithSpanRequest request, System.AsyncCallback callback, object asyncState);
        
        SequencesGetAroundWithSpanResponse EndSequencesGetAroundWithSpan(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name TimeLineInformationGet from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TimeLineInformationGetResponse TimeLineInformationGet(TimeLineInformationGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet", ReplyAction="*")]
        System.IAsyncResult BeginTimeLineInformationGet(TimeLineInformationGetRequest request, System.AsyncCallback callback, object asyncState);
        
        TimeLineInformationGetResponse EndTimeLineInformationGet(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SmartSearchStart from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchStartResponse SmartSearchStart(SmartSearchStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart", ReplyAction="*")]
        System.IAsyncResult BeginSmartSearchStart(SmartSearchStartRequest request, System.AsyncCallback callback, object asyncState);
        
        SmartSearchStartResponse EndSmartSearchStart(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SmartSearchCancel from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchCancelResponse SmartSearchCancel(SmartSearchCancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel", ReplyAction="*")]
        System.IAsyncResult BeginSmartSearchCancel(SmartSearchCancelRequest request, System.AsyncCallback callback, object asyncState);
        
        SmartSearchCancelResponse EndSmartSearchCancel(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SmartSearchGetStatus from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchGetStatusResponse SmartSearchGetStatus(SmartSearchGetStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus", ReplyAction="*")]
        System.IAsyncResult BeginSmartSearchGetStatus(SmartSearchGetStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        SmartSearchGetStatusResponse EndSmartSearchGetStatus(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SmartSearchGetResult from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartSearchGetResultResponse SmartSearchGetResult(SmartSearchGetResultRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult", ReplyAction="*")]
        System.IAsyncResult BeginSmartSearchGetResult(SmartSearchGetResultRequest request, System.AsyncCallback callback, object asyncState);
        
        SmartSearchGetResultResponse EndSmartSearchGetResult(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name ControlLiveStream from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/ControlLiveStream", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ControlLiveStreamResponse ControlLiveStream(ControlLiveStreamRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/ControlLiveStream", ReplyAction="*")]
        System.IAsyncResult BeginControlLiveStream(ControlLiveStreamRequest request, System.AsyncCallback callback, object asyncState);
        
        ControlLiveStreamResponse EndControlLiveStream(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name JPEGGetAt from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGGetAtResponse JPEGGetAt(JPEGGetAtRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt", ReplyAction="*")]
        System.IAsyncResult BeginJPEGGetAt(JPEGGetAtRequest request, System.AsyncCallback callback, object asyncState);
        
        JPEGGetAtResponse EndJPEGGetAt(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name JPEGGetAtOrBefore from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGGetAtOrBeforeResponse JPEGGetAtOrBefore(JPEGGetAtOrBeforeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore", ReplyAction="*")]
        System.IAsyncResult BeginJPEGGetAtOrBefore(JPEGGetAtOrBeforeRequest request, System.AsyncCallback callback, object asyncState);
        
        JPEGGetAtOrBeforeResponse EndJPEGGetAtOrBefore(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name JPEGGetAtOrAfter from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        JPEGGetAtOrAfterResponse JPEGGetAtOrAfter(JPEGGetAtOrAfterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter", ReplyAction="*")]
        System.IAsyncResult BeginJPEGGetAtOrAfter(JPEGGetAtOrAfterRequest request, System.AsyncCallback callback, object asyncState);
        
        JPEGGetAtOrAfterResponse EndJPEGGetAtOrAfter(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name InputGetState from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        InputGetStateResponse InputGetState(InputGetStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState", ReplyAction="*")]
        System.IAsyncResult BeginInputGetState(InputGetStateRequest request, System.AsyncCallback callback, object asyncState);
        
        InputGetStateResponse EndInputGetState(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name StartRecording from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        StartRecordingResponse StartRecording(StartRecordingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording", ReplyAction="*")]
        System.IAsyncResult BeginStartRecording(StartRecordingRequest request, System.AsyncCallback callback, object asyncState);
        
        StartRecordingResponse EndStartRecording(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SendDriverCommand from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SendDriverCommandResponse SendDriverCommand(SendDriverCommandRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand", ReplyAction="*")]
        System.IAsyncResult BeginSendDriverCommand(SendDriverCommandRequest request, System.AsyncCallback callback, object asyncState);
        
        SendDriverCommandResponse EndSendDriverCommand(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name MulticastStart from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MulticastStartResponse MulticastStart(MulticastStartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart", ReplyAction="*")]
        System.IAsyncResult BeginMulticastStart(MulticastStartRequest request, System.AsyncCallback callback, object asyncState);
        
        MulticastStartResponse EndMulticastStart(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name MulticastContinue from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MulticastContinueResponse MulticastContinue(MulticastContinueRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue", ReplyAction="*")]
        System.IAsyncResult BeginMulticastContinue(MulticastContinueRequest request, System.AsyncCallback callback, object asyncState);
        
        MulticastContinueResponse EndMulticastContinue(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name MulticastStop from namespace http://videoos.net/2/MeltaLioCSRecorderCommand is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MulticastStopResponse MulticastStop(MulticastStopRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop", ReplyAction="*")]
        System.IAsyncResult BeginMulticastStop(MulticastStopRequest request, System.AsyncCallback callback, object asyncState);
        
        MulticastStopResponse EndMulticastStop(System.IAsyncResult result);
    }
}
