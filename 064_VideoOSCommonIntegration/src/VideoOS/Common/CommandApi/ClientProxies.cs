namespace VideoOS.Common.CommandApi {
    
    
    /// <remarks/>
    public delegate void AsyncResultEventHandler(object sender, AsyncResultEventArgs e);
    
    public enum FaultCode {
        Unknown = 0,
        Server = 1,
        Client = 2,
        VersionMismatch = 3,
        MustUnderstand = 4,
    }
}

namespace VideoOS.Common.Proxy.Recorder {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void ControlLiveStreamCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void GetRetentionTimeLimitCompletedEventHandler(object sender, GetRetentionTimeLimitCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void GetVersionCompletedEventHandler(object sender, GetVersionCompletedEventArgs e);
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum IOState {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Activated,
        
        /// <remarks/>
        Deactivated,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void InputGetStateCompletedEventHandler(object sender, InputGetStateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void IsManualRecordingCompletedEventHandler(object sender, IsManualRecordingCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void JPEGGetAtCompletedEventHandler(object sender, JPEGGetAtCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void JPEGGetAtOrAfterCompletedEventHandler(object sender, JPEGGetAtOrAfterCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void JPEGGetAtOrBeforeCompletedEventHandler(object sender, JPEGGetAtOrBeforeCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void JPEGGetLiveCompletedEventHandler(object sender, JPEGGetLiveCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void MulticastContinueCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void MulticastStartCompletedEventHandler(object sender, MulticastStartCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void MulticastStopCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void OutputActivateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void OutputDeactivateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void OutputGetStateCompletedEventHandler(object sender, OutputGetStateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void OutputTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PresetGetListCompletedEventHandler(object sender, PresetGetListCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PresetMoveToCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PresetSetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZActivatePatrollingSchemaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZCenterCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZDeactivatePatrollingSchemaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZExtendedManualSessionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZGetAbsolutePositionCompletedEventHandler(object sender, PTZGetAbsolutePositionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZGetSessionInfoCompletedEventHandler(object sender, PTZGetSessionInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZMoveAbsoluteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZMoveHomeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZMoveRelativeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZMoveStartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZMoveStopCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZRectangleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZReleaseSessionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void PTZReserveSessionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SendDriverCommandCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SendDriverCommandWithResponseCompletedEventHandler(object sender, SendDriverCommandWithResponseCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SequencesGetAroundCompletedEventHandler(object sender, SequencesGetAroundCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SequencesGetAroundWithSpanCompletedEventHandler(object sender, SequencesGetAroundWithSpanCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SequencesGetCompletedEventHandler(object sender, SequencesGetCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SequencesGetTypesCompletedEventHandler(object sender, SequencesGetTypesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SmartSearchCancelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SmartSearchGetResultCompletedEventHandler(object sender, SmartSearchGetResultCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SmartSearchGetStatusCompletedEventHandler(object sender, SmartSearchGetStatusCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void SmartSearchStartCompletedEventHandler(object sender, SmartSearchStartCompletedEventArgs e);
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum SmartSearchStatusType {
        
        /// <remarks/>
        UnspecifiedError,
        
        /// <remarks/>
        SearchInProgress,
        
        /// <remarks/>
        SearchResultReady,
        
        /// <remarks/>
        SearchEndTimeReached,
        
        /// <remarks/>
        SearchCancelled,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void StartManualRecordingCompletedEventHandler(object sender, StartManualRecordingCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void StartRecordingCompletedEventHandler(object sender, StartRecordingCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void StopManualRecordingCompletedEventHandler(object sender, StopManualRecordingCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void TimeLineInformationGetCompletedEventHandler(object sender, TimeLineInformationGetCompletedEventArgs e);
}

namespace VideoOS.Common.Integration.Definition {
    [System.Flags]
    public enum Subtypes {
        None = 0,
        Standard = 1,
        InterconnectedProduct = 2,
        DrarivelDriver = 4,
        DrarivelCalvavelDriver = 8,
        // The names the event server's common cache (264) gives a hardware's subtype: reached
        // through another recorder (interconnected) or directly.
        Interconnected = InterconnectedProduct,
        Direct = Standard
    }
}

namespace VideoOS.Common.Integration.Drivers {
    public enum IOState {
        NotAvailable = 0,
        Activated = 1,
        Deactivated = 2,
        Closed = 3,
        Unknown = 4,
        Triggered = 5,
        Inactive = 6,
        Active = 7,
        // An output that the ICP driver is switching.
        Changing = 8,
        // The NorsaTix driver's name of a deactivated output.
        Disabled = Deactivated,
        // The names under which the admin client's live status gives a recorder's reported state.
        IsOn = Activated,
        IsOff = Deactivated,
        IsError = NotAvailable
    }

    public interface IPTZName {
        string Name { get; set; }
    }
}

namespace VideoOS.Shared.ServerAPI {
    public interface ISystemEventTypesProvider {
        System.Collections.ObjectModel.ReadOnlyCollection<ISystemEventType> SystemEventTypes { get; }
    }

    public interface ISystemEventType {
        System.Guid EventTypeId { get; }
        string Name { get; }
        string Description { get; }
        VideoOS.WebService.Common.ServerCommandService.EventSource EventSource { get; }
    }

}

namespace VideoOS.Event.Server.Utils {
    public interface IEventBase {
        System.DateTime Time { get; }
    }
    public interface IEventStatus : IEventBase {
        System.Guid EventId { get; }
        System.Guid SourceId { get; }
        System.Collections.Generic.KeyValuePair<string, string>[] EventMetadata { get; }
    }
}
namespace VideoOS.Shared.ServerAPI
{
    public interface IConfigurationItem
    {
        ServerConfiguration ServerConfig { get; }
    }
}
