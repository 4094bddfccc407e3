using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using VideoOS.GatewayService.Common.Token;
using VideoOS.GatewayService.Helpers;

namespace VideoOS.GatewayService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Building the host creates the DI container, so singletons resolved below are the
            // same instances the web pipeline uses later.
            IHost host = CreateHostBuilder(args).Build();

            // The following services are established as singletons during startup.
            var vmsTokenProvider = (IVmsTokenProvider)host.Services.GetService(typeof(IVmsTokenProvider));
            // Blocks until the token provider has started, so a token is available before any
            // request or hosted service asks for one.
            vmsTokenProvider.Start().Wait();

            var pribeZoProvider = (IPribeZoProvider)host.Services.GetService(typeof(IPribeZoProvider));
            // Both PRIBEZO environments are initialized before Run, so no request reaches the SDK
            // before they exist.
            pribeZoProvider.InitializeMultiUserEnvironment();
            pribeZoProvider.InitializeMediaEnvironment();

            // Blocks until shutdown; hosted services such as the proxy configuration service start
            // here.
            host.Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                });
    }
}
