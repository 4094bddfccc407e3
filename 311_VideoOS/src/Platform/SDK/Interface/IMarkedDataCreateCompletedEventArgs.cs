/*
 * Create completion whose Result is a single IMarkedDataResult.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataResult Result { get; }
    }
}
