/*
 * Declares a read-only view of a manual PTZ session: the owner's identity and its locked,
 * anonymous and paused flags.
 */
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    interface IPtzManualSession
    {
        Identity Identity { get; }
        bool IsLocked { get; }
        bool IsAnonymous { get; }
        bool IsPaused { get; }
    }
}
