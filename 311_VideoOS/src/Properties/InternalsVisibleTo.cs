using System.Runtime.CompilerServices;

// The API gateway's command executer (061) drives devices through SDKDeviceControl and takes live JPEGs from
// SDKConfiguration.
[assembly: InternalsVisibleTo("VideoOS.GatewayService.Command")]

// The SDK's media assembly (271) sets up multicast live streams through the SDK's configuration and multicast managers.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK.Media")]

// The API gateway's session handler (282) creates its users' contexts with MultiUserEnvironment.CreateUserContext(tokenCache, ignoreMasterOnly).
[assembly: InternalsVisibleTo("VideoOS.GatewayService.Session")]
