/*
 * Checks one service by name and returns a plain boolean synchronously.
 */
namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

public interface IServiceSampler : IRuleSampler
{
    bool Sample(string serviceName);
}
