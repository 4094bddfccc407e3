/*
 * Update completion; its Result has the same IMarkedDataResult shape as a create completion's.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataResult Result { get; }
    }
}
