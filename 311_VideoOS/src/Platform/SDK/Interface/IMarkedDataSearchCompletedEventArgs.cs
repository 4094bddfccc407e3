/*
 * Search completion whose Result is an array of IMarkedData.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataSearchCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedData[] Result { get; }
    }
}
