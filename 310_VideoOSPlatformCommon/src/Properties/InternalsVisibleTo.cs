using System.Runtime.CompilerServices;

// The SDK (311) plays audio through the audio player component and its event arguments, and keeps manual
// tokens in the manual token cache.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK")]

// The admin client's core (276) builds its internal media service on InternalMediaServiceCommon.
[assembly: InternalsVisibleTo("VideoOS.Administration.Client")]

// The SDK's media assembly (271) installs its media service over InternalMediaServiceCommon.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.Media")]

// The SDK's UI (312) plays audio through the audio player component and its event arguments.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.UI")]

// The SDK's exporters (250) install their command service over InternalCommandServiceCommon.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.Export")]

// The desktop client (240) plays audio through the audio player component and installs its command and media services over the common ones.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Application")]

// The event server (026) installs the messaging client factory over the common one.
[assembly: InternalsVisibleTo("VideoOS.Event.Server")]
