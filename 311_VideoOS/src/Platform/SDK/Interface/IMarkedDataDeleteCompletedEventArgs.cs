/*
 * Delete completion; unlike create and update, its Result is an array of IMarkedDataResult.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataResult[] Result { get; }
    }
}
