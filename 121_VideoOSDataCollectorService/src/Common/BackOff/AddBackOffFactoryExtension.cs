/*
 * Wires exponential back-off into dependency injection so that the singleton factory can hand out
 * fresh providers.
 */
namespace VideoOS.DataCollector.Service.Common.BackOff
{
    internal static class AddBackOffFactoryExtension
    {
        internal static void AddExponentialBackOffFactory(this IServiceCollection services)
        {
            services.AddTransient<IBackOffProvider, ExponentialBackOff>();
            // Each call to the delegate resolves a new transient provider.
            services.AddSingleton<Func<IBackOffProvider>>(x => () => x.GetService<IBackOffProvider>());
            services.AddSingleton<IBackOffFactory, BackOffFactory>();
        }
    }
}
