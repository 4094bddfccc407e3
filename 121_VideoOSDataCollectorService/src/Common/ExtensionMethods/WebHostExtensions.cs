/*
 * Configures Kestrel to default every endpoint to HTTP/1.1 and HTTP/2 and to load endpoints from
 * the Kestrel configuration section. The endpoint named HTTPS gets a server certificate found by
 * thumbprint in the local machine's personal store. A missing thumbprint or certificate throws
 * when that endpoint is set up.
 */
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.DataCollector.Service.Common.ExtensionMethods
{
    public static class WebHostExtensions
    {
        public static IWebHostBuilder ConfigureKestrelEndpoint(this IWebHostBuilder builder)
        {
            ArgumentNullException.ThrowIfNull(builder);

            builder.ConfigureKestrel((context, options) =>
                                     {
                                         options.ConfigureEndpointDefaults(d => { d.Protocols = HttpProtocols.Http1AndHttp2; });
                                         var kestrelSection = context.Configuration.GetSection("Kestrel");

                                         options.Configure(kestrelSection)
                                                .Endpoint("HTTPS", listenOptions =>
                                                                   {
                                                                       var thumbprint = kestrelSection[$"Endpoints:Https:CertificateThumbprint"];

                                                                       if (string.IsNullOrEmpty(thumbprint))
                                                                       {
                                                                           throw new InvalidOperationException("Thumbprint must be specified when running HTTPS");
                                                                       }

                                                                       // OpenExistingOnly will not create the store if it
                                                                       // is absent, and the using declaration closes the
                                                                       // store once the callback ends.
                                                                       using var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                                                                       store.Open(OpenFlags.OpenExistingOnly);

                                                                       // Passing false for validOnly also matches
                                                                       // certificates that don't validate, such as expired
                                                                       // ones; only the first match is used.
                                                                       var cert = store.Certificates
                                                                                       .Find(X509FindType.FindByThumbprint,
                                                                                             thumbprint,
                                                                                             false)
                                                                                       .FirstOrDefault();

                                                                       if (cert is null)
                                                                       {
                                                                           throw new InvalidOperationException($"Certificate with thumbprint '{thumbprint}' not found");
                                                                       }

                                                                       // Sets the found certificate as this endpoint's
                                                                       // server certificate.
                                                                       listenOptions.ListenOptions.UseHttps(cert);
                                                                   });
                                     });

            return builder;
        }
    }
}
