/*
 * Hands out one registration proxy per combination of type name, assembly location and requested
 * interface. It builds the proxy on the first request and returns the cached object afterwards.
 * Every new proxy gets the same sponsor object, which ProxyBase registers on the remote
 * container's lease. Only two interfaces are supported, and any other interface throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;

using ILogger = VideoOS.ServerConfigurator.Interfaces.ILogger;

namespace VideoOS.ServerConfigurator.RegistrationProxy
{
    public class ProxyActivator : IRegistrationActivator
    {
        private readonly ISponsor _infiniteSponsor = new InfiniteSponsor();
        /// <summary>
        /// Keyed by the string built in CreateInstance; values are the proxies, stored as object
        /// and cast back to T on return.
        /// </summary>
        private readonly Dictionary<string, object> _instanceCache = new Dictionary<string, object>();
        private static readonly Lazy<ProxyActivator> _lazyInstance = new Lazy<ProxyActivator>(() => new ProxyActivator());

        public static ProxyActivator Instance => _lazyInstance.Value;

        public T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger, out bool newInstance, ICompatibilityProvider compatibilityProvider)
        {
            // Plain concatenation with the interface's short name: "N" + "C:\Reg" +
            // "IApplyCertificate" gives "NC:\RegIApplyCertificate". The logger and compatibility
            // provider take no part in the key.
            var cacheKey = assemblyQualifiedName + assemblyLocation + typeof(T).Name;
            if (_instanceCache.ContainsKey(cacheKey))
            {
                newInstance = false;
                return (T)_instanceCache[cacheKey];
            }

            var interfaceType = typeof(T);
            object registrationInterface = null;
            switch (interfaceType)
            {
                case var _ when interfaceType == typeof(IApplyCertificate):
                    registrationInterface = new ApplyCertificateProxy(assemblyQualifiedName, assemblyLocation, _infiniteSponsor);
                    break;
                case var _ when interfaceType == typeof(IClientRegistrationV2):
                    registrationInterface = new RegisterClientV2Proxy(assemblyQualifiedName, assemblyLocation, _infiniteSponsor);
                    break;
                default:
                    // An unsupported interface throws before anything is cached, so the same
                    // request fails again on every call.
                    throw new NotImplementedException(FormattableString.Invariant($"There is no proxy implementation for the interface of type {interfaceType}"));
            }

            newInstance = true;
            _instanceCache[cacheKey] = registrationInterface;
            return (T)registrationInterface;
        }

        /// <summary>
        /// After clearing, the next request for any key builds a new proxy, and with it a new
        /// AppDomain and container.
        /// </summary>
        public void ClearInstanceCache()
        {
            _instanceCache.Clear();
        }
    }
}
