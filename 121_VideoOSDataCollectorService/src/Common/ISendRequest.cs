/*
 * Requests that supply their own retry count and delay settings.
 */
namespace VideoOS.DataCollector.Service.Common
{
    using Models;

    public interface ISendRequest<out TResponse> : IRequest<TResponse>
    {
        RetrySettings GetRetrySettings();
    }
}
