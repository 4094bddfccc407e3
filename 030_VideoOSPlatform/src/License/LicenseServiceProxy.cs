/*
 * Wraps the license service's concurrent-use operations, making each one a single call on a fresh
 * WCF channel over basic HTTP. The address is looked up in the master site's registered services
 * on every call, so the current registration is always the one used.
 */
using System;
using System.ServiceModel;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// Client of the license service that counts concurrent license use, through the client
    /// contract ILicenseService (ExposedInterfaces.cs). The service registers its address with the
    /// service registration service of the master site.
    /// </summary>
    internal static class LicenseServiceProxy
    {
        private static readonly Guid LicenseServiceType = new Guid("6B584B34-BFCD-4619-A9DB-F5A38474125D");
        private const string DefaultAddress = "http://localhost:25401/LicenseService";

        internal static ConcurrentLicenseUsed[] GetConcurrentLicenses(Guid pluginId, string licenseType)
        {
            return Call(service => service.GetConcurrentLicenses(pluginId, licenseType));
        }

        internal static Guid RegisterConcurrentUse(ConcurrentLicenseUsed concurrentLicenseUsed)
        {
            return Call(service => service.RegisterConcurrentUse(concurrentLicenseUsed));
        }

        internal static void ReRegisterConcurrentUse(Guid registerId)
        {
            // Operations without a result return true only so that they fit the generic Call.
            Call(service => { service.ReRegisterConcurrentUse(registerId); return true; });
        }

        internal static void UnRegisterConcurrentUse(Guid registerId)
        {
            Call(service => { service.UnRegisterConcurrentUse(registerId); return true; });
        }

        private static T Call<T>(Func<global::ILicenseService, T> call)
        {
            // A new factory and channel are made per call, and the using disposes the factory
            // whatever the outcome. On success the channel is closed. Any exception aborts the
            // channel and is rethrown unchanged to the caller.
            using (var factory = new ChannelFactory<global::ILicenseService>(new BasicHttpBinding(), new EndpointAddress(GetAddress())))
            {
                global::ILicenseService service = factory.CreateChannel();
                try
                {
                    T result = call(service);
                    ((IClientChannel)service).Close();
                    return result;
                }
                catch
                {
                    ((IClientChannel)service).Abort();
                    throw;
                }
            }
        }

        private static string GetAddress()
        {
            var services = ServiceUtil.GetRegisteredServiceUriInfo(LicenseServiceType, EnvironmentManager.Instance.MasterSite.ServerId);
            // Uses the first URI of the first registered entry. With no entry, or a first entry
            // that has no URIs, it falls back to the default localhost address.
            return services.Count > 0 && services[0].UriArray.Count > 0 ? services[0].UriArray[0] : DefaultAddress;
        }
    }
}
