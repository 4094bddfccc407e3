using System;

namespace VideoOS.EventServer.Events.Infrastructure.EventSource
{
    /// <summary>
    /// The kinds of event source beyond the platform's Kind.Server that the event server tells
    /// apart (EventToExtendedKindMapper, and the events-and-state server's resource types): the
    /// management server and the recording server, by the identifiers that the platform gives these
    /// two server types.
    /// </summary>
    public static class ExtendedKind
    {
        public static readonly Guid ManagementServer = new Guid("E9914E39-A67A-496C-A3C1-5B4AAAB28F15");

        public static readonly Guid RecordingServer = new Guid("9710735D-EB10-44EA-888D-FA8AB05A6433");
    }
}
