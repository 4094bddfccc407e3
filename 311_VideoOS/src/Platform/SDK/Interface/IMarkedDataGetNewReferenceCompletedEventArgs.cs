/*
 * Completion whose Result is an IMarkedDataReference, which pairs a reference string with a time.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataGetNewReferenceCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataReference Result { get; }
    }
}
