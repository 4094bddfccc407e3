using System.Runtime.CompilerServices;

// VideoOS.Platform.Common implements the platform's internal messaging client (IManagedMessageClient,
// InternalMessagesClientFactory) and overrides ClientControl's internal TelemetryClient.
[assembly: InternalsVisibleTo("VideoOS.Platform.Common")]
