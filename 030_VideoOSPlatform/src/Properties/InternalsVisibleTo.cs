using System.Runtime.CompilerServices;

// VideoOS.Platform.Common implements the platform's internal messaging client (IManagedMessageClient,
// InternalMessagesClientFactory) and overrides ClientControl's internal TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.Platform.Common")]

// The incident manager plug-in (202) and its WPF controls (103) track their events through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.IM.Plugin")]
[assembly: InternalsVisibleTo("VideoOS.IM.Plugin.WPFControls")]

// The event server's REST resource converter (203) maps item types to resource names through NameConvert.
[assembly: InternalsVisibleTo("VideoOS.EventServer.Communication")]

// The LPR plug-in (168) keeps its view item out of permanent views through ViewItemPlugin.PreventInclusion.
[assembly: InternalsVisibleTo("VideoOS.LPR.Plugin")]

// The standalone SDK (311) installs its messaging client factory and flushes ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK")]

// The admin client's core (276) hosts platform plug-ins: it installs the messaging client factory and flushes ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.Administration.Client")]

// The SDK's UI (312) flushes ClientControl's TelemetryClient when the SDK is uninitialized.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.UI")]

// The mobile server's common code (180) reads the tool option ids of its bookmark, recording server, log and privacy options.
[assembly: InternalsVisibleTo("VideoOS.Mobile")]

// The event server's common domain (102) converts REST resource names back to item types through NameConvert.
[assembly: InternalsVisibleTo("VideoOS.EventServer.Common.Domain")]

// The event server's events-and-state WebSocket server (268) reads resource type names through NameConvert.
[assembly: InternalsVisibleTo("VideoOS.EventServer.Events.EventStatusSubscriptionWsApi")]

// The joystick plug-in (046) tracks joystick connections through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.JoystickSupport")]

// The desktop client (240) hosts platform plug-ins: its client control overrides ClientControl's TelemetryClient and its panels list TaggedItems.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Application")]

// The mobile server (228) reads device descriptions through RestApiClient.
[assembly: InternalsVisibleTo("VideoOS.MobileServer.Service")]

// The event server (026) installs its messaging client factory and events-and-state session factory, and flushes ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.Event.Server")]

// The management server's REST layer (082) writes and reads resource names through NameConvert.
[assembly: InternalsVisibleTo("VideoOS.Management.Server")]

// The desktop client's GIS map data (049) tracks the Smart Map's camera preview, manual recording and send-to-view through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.GisMapData")]

// The desktop client's export plug-in (120) tracks its export events through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.Export")]

// The desktop client's map plug-in (223) tracks the elements that a map holds and its tool box through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.Map")]

// The desktop client's centralized search (269) tracks its searches and result actions through ClientControl's
// TelemetryClient and reads the filter values of a search definition's criteria (SearchCriteria.AllFilterValues).
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.CentralizedSearch")]

// The desktop client's outgoing audio plug-in (220) speaks to the recording servers through ImageServerClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.OutgoingAudio")]

// The tests follow the outgoing audio plug-in's (220) connection through ImageServerClient as its relay sets it up.
[assembly: InternalsVisibleTo("VideoOS.Tests")]

// The desktop client's Smart Map plug-in (093) tracks its legacy map migration and selector windows through ClientControl's TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.GisMap")]
