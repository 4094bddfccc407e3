/*
 * Builds back-off providers through an injected delegate, then sets each instance's initial delay
 * and its delay cap.
 */
namespace VideoOS.DataCollector.Service.Common.BackOff
{
    public class BackOffFactory : IBackOffFactory
    {
        private readonly Func<IBackOffProvider> _factory;

        public BackOffFactory(Func<IBackOffProvider> factory)
        {
            _factory = factory;
        }

        public IBackOffProvider Create(int delayMilliseconds, int maxDelayMilliseconds)
        {
            // With the transient registration, each call yields a separate instance, so retry
            // counts are not shared.
            var instance = _factory();
            instance.RetryDelayMilliseconds = delayMilliseconds;
            instance.MaxRetryDelayMilliseconds = maxDelayMilliseconds;

            return instance;
        }
    }
}
