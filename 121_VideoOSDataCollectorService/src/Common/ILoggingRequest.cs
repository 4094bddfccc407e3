/*
 * Requests that supply their own log level and message.
 */
using VideoOS.DataCollector.Service.Common.Models;

namespace VideoOS.DataCollector.Service.Common;

public interface ILoggingRequest<out TResponse> : IRequest<TResponse>
{
    LogSettings GetLogSettings();
}
