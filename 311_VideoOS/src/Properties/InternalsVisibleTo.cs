using System.Runtime.CompilerServices;

// The API gateway's command executer (061) drives devices through SDKDeviceControl and takes live JPEGs from
// SDKConfiguration.
[assembly: InternalsVisibleTo("VideoOS.GatewayService.Command")]

// The SDK's media assembly (271) sets up multicast live streams through the SDK's configuration and multicast managers.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.Media")]

// The API gateway's session handler (282) creates its users' contexts with MultiUserEnvironment.CreateUserContext(tokenCache, ignoreMasterOnly).
[assembly: InternalsVisibleTo("VideoOS.GatewayService.Session")]

// The SDK's UI (312) plays a camera's audio and shows its video through the SDK's device configuration and multicast manager.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.UI")]

// The SDK's exporters (250) read the SDK's system infos and devices.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.Export")]

// The Calbevia video control (285) reads the SDK's configuration, system infos and devices behind its session.
[assembly: InternalsVisibleTo("Calbevia.AxWrapper")]

// The mobile server (228) leaves the views of servers that ServerOfflineCache holds offline out of its view tree.
[assembly: InternalsVisibleTo("VideoOS.MobileServer.Service")]
