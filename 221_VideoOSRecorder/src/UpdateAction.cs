/*
 * Enumerates update actions: none, add, initialize, remove or update; NoAction is the default.
 */
namespace VideoOS.Recorder
{
    internal enum UpdateAction
    {
        NoAction,
        Add,
        Initialize,
        Remove,
        Update
    }
}
