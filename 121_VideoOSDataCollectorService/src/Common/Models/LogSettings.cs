using System.Linq;
using Microsoft.Extensions.Logging;

namespace VideoOS.DataCollector.Service.Common.Models
{
    /// <summary>
    /// Used by ISendLoggingRequest to log requests where it was not possible to log them from the outside using something like a behavior
    /// </summary>
    /// <param name="LogLevel"></param>
    /// <param name="Message"></param>
    public record LogSettings(LogLevel LogLevel = LogLevel.Information, string Message = "");
}
