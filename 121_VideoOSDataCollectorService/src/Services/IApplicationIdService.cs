/*
 * Exposes one read-only string, ApplicationId, for consumers to read.
 */
namespace VideoOS.DataCollector.Service.Services;

public interface IApplicationIdService
{
    string ApplicationId { get; }
}
