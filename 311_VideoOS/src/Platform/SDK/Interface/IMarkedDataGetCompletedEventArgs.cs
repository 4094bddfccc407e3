/*
 * Get completion whose Result is the IMarkedData itself rather than a result wrapper.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataGetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedData Result { get; }
    }
}
