/*
 * Lists two fault origins; any reference to RecordingServer is flagged as obsolete when the code
 * is built.
 */
using System;

namespace VideoOS.Management.Server.BusinessObjects
{
    internal enum FaultSource
    {
        [Obsolete("Not used after changing evidence lock to be part of the configuration rather than created by commands")]
        RecordingServer,
        ManagementServer
    }
}
