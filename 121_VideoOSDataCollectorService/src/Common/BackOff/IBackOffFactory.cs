/*
 * Creates a back-off provider from an initial delay and a maximum delay.
 */
namespace VideoOS.DataCollector.Service.Common.BackOff
{
    public interface IBackOffFactory
    {
        IBackOffProvider Create(int delayMilliseconds, int maxDelayMilliseconds);
    }
}
