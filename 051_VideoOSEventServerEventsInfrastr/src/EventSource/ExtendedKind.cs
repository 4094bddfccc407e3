/*
 * Fixed kind Guids that let the mapper distinguish management and recording servers from generic
 * servers.
 */
using System;

namespace VideoOS.EventServer.Events.Infrastructure.EventSource
{
    public static class ExtendedKind
    {
        public static readonly Guid ManagementServer = new Guid("1D48187A-B159-48FE-8025-E4DC5269B749");
        public static readonly Guid RecordingServer = new Guid("088904A7-EE2D-4AB7-8FCC-25F1B462FD88");
    }
}
