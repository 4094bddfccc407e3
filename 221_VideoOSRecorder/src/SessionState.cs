/*
 * Enumerates stopped, running and paused session states; Stopped is value zero, the default.
 */
namespace VideoOS.Recorder
{
    internal enum SessionState
    {
        Stopped,
        Running,
        Paused
    }
}
