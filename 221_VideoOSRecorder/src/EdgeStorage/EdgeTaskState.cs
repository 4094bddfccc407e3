/*
 * Enumerates edge-storage task states: running, succeeded, failed or stopped.
 */
namespace VideoOS.Recorder.EdgeStorage
{
    internal enum EdgeTaskState
    {
        Running,
        Succeeded,
        Failed,
        Stopped
    }
}
