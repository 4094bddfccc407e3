/*
 * Reads and changes http.sys SSL bindings and URL reservations by routing every query, set and
 * delete through one IWin32Http helper. The constructor calls the helper's InitializeConfig and
 * keeps the returned token until Dispose releases it. Both Enforce methods replace rather than
 * add: they look up any existing entry under the same key, delete it, then write the new one. The
 * read methods take the helper's native records and wrap each one lazily into a public interface
 * type. Public SSL settings are turned into the native-facing SslConfiguration through the enum
 * converters before they are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    /// <summary>
    /// Provides programming interface to add, query and delete http.sys configuration
    /// items like url reservations and ssl configurations.
    /// </summary>
    internal class HttpSysConfig : IHttpSysConfig, IHttpSysConfigReader, IDisposable
    {
        /// <summary>
        /// Token returned by InitializeConfig in the constructor; Dispose sets it to null and
        /// disposes it.
        /// </summary>
        IDisposable _initializationToken;

        private IWin32Http Win32Http { get; }

        internal HttpSysConfig(IWin32Http nativeHelper)
        {
            Win32Http = nativeHelper;
            // Initialization runs during construction, so the token is held for the whole lifetime
            // of the instance.
            _initializationToken = Win32Http.InitializeConfig();
        }

        /// <summary>
        /// Uses the shared Win32HttpNativeMethods.Instance helper; the internal constructor accepts
        /// any IWin32Http in its place.
        /// </summary>
        public HttpSysConfig()
        : this(Win32HttpNativeMethods.Instance) { }
           
        public void Dispose()
        {
            // Interlocked.Exchange swaps in null atomically, so repeated or concurrent Dispose
            // calls dispose the token at most once and later calls find null.
            Interlocked.Exchange(ref _initializationToken, null)?.Dispose();
        }  

        IEnumerable<ISslConfiguration> IHttpSysConfigReader.ReadSslConfigurations()
        {
            // The query runs now, but each record is wrapped only as the result is enumerated.
            return Win32Http.QuerySslConfigurations().Select(c => new SslConfigurationWrapper(c));
            }

        /// <summary>
        /// Enumerates all the URL reservations that are currently enabled on
        /// the Http.Sys
        /// </summary>
        public IEnumerable<IUrlReservationInfoCollection> ReadUrlReservationInfo()
        {
            // A record with empty permissions makes the wrapper constructor throw during
            // enumeration, not during this call.
            return Win32Http.QueryUrlAclInfos().Select(c => new UrlReservationInfoCollectionWrapper(c));
        }

        public void EnforceSslConfiguration(ISslConfiguration configuration)
        {
            // Throws ArgumentNullException for a null configuration and
            // ArgumentOutOfRangeException for a check mode that has no native counterpart.
            SslConfiguration newConfiguration = ConvertConfiguration(configuration);

            // The new configuration also serves as the lookup key through its SslConfigurationKey
            // base, so only a binding at the same address and port is found and removed. The new
            // settings then replace it instead of being written alongside it.
            SslConfiguration currentConfig = Win32Http.QuerySslConfiguration(newConfiguration);
            if (currentConfig != null)
            {
                Win32Http.DeleteSslConfiguration(currentConfig);
            }

            Win32Http.SetSslConfiguration(newConfiguration);
        }

        public void DeleteSslConfiguration(ISslConfigurationKey configurationKey)
        {
            // Delegates to the address/port overload, which validates the key's fields.
            if (configurationKey == null) { throw new ArgumentNullException("configurationKey"); }

            DeleteSslConfiguration(configurationKey.Address, configurationKey.Port);
        }

        public void DeleteSslConfiguration(IPAddress address, ushort port)
        {
            if (address == null) { throw new ArgumentNullException("address"); }
            // Port 0 is rejected before any native call is made.
            if (port == 0) { throw new ArgumentOutOfRangeException("port"); }

            SslConfigurationKey configKey = new SslConfigurationKey(address, port);
            Win32Http.DeleteSslConfiguration(configKey);
        }

        public void EnforceUrlReservation(UrlPrefix prefix, params UrlReservationAccessControlEntry[] accessControlEntries)
        {
            if (prefix == null) { throw new ArgumentNullException("prefix"); }
            if (accessControlEntries == null) { throw new ArgumentNullException("accessControlEntries"); }
            // A reservation is written only with at least one access control entry.
            if (accessControlEntries.Length == 0) { throw new ArgumentException("At least one ACL entry must be provided", "accessControlEntries"); }

            // The prefix's string form is the key used to query, delete and write the reservation.
            var urlString = prefix.ToString();

            // Deleting an existing reservation first makes the call replace its ACL.
            if (Win32Http.QueryUrlAclInfo(urlString) != null)
            {
                Win32Http.DeleteUrlAclInfo(urlString);
            }

            try
            {
                Win32Http.SetUrlAclInfo(UrlReservationInfoCollectionWrapper.ToUrlAclInfo(prefix, accessControlEntries));
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // 'Cannot create a file when that file already exists'
                //  It probably means we have to delete URL reservations with the scheme('http' or 'https') different from this one
                if (e.NativeErrorCode != 183)
                {
                    // Any other native error propagates unchanged.
                    throw;
                }

                // Removes each reservation on the same port whose scheme differs from the prefix's
                // scheme. For example, enforcing an https prefix on port 8443 deletes an http
                // reservation on port 8443. ToArray takes the matches before the first delete, so
                // deleting does not disturb the enumeration.
                foreach (var item in Win32Http.QueryUrlAclInfos().Select(u => new UrlReservationInfoCollectionWrapper(u).UrlReservation).Where(r => r.Port == prefix.Port && r.Scheme != prefix.Scheme).ToArray())
                {
                    Win32Http.DeleteUrlAclInfo(item.ToString());
                }
                // A single retry is made, and a failure here propagates.
                Win32Http.SetUrlAclInfo(UrlReservationInfoCollectionWrapper.ToUrlAclInfo(prefix, accessControlEntries));
            }

        }
        public void DeleteUrlReservation(UrlPrefix prefix)
        {
            if (prefix == null) { throw new ArgumentNullException("prefix"); }

            // No existence check is made, so whatever the helper does for an absent reservation
            // reaches the caller.
            Win32Http.DeleteUrlAclInfo(prefix.ToString());
        }

        /// <summary>
        /// Copies each field and maps the check mode and flags to their native enums. Flag bits
        /// outside the three that are mapped are dropped.
        /// </summary>
        private static SslConfiguration ConvertConfiguration(ISslConfiguration configuration)
        {
            if (configuration == null) { throw new ArgumentNullException("configuration"); }

            return new SslConfiguration(configuration.Port
                                   , configuration.Address
                                   , configuration.ApplicationId
                                   , configuration.CertificateStoreName
                                   , configuration.GetCertificateHash()
                                   , configuration.DefaultRevocationFreshnessTime
                                   , configuration.DefaultRevocationUrlRetrievalTimeout
                                   , configuration.DefaultSslCtlIdentifier
                                   , configuration.DefaultSslCtlStoreName
                                   , configuration.DefaultCertCheckMode.ToNative()
                                   , configuration.DefaultFlags.ToNative());
        }
    }

    /// <summary>
    /// Address and port together identify an SSL binding, both for deletion and as the base of the
    /// full record.
    /// </summary>
    internal class SslConfigurationKey
    {
        public SslConfigurationKey(IPAddress address, ushort port)
        {
            this.Port = port;
            this.Address = address;
        }

        public ushort Port { get; }
        public IPAddress Address { get; }
    }

    /// <summary>
    /// Immutable native-facing SSL binding record. The certificate hash array is stored as given,
    /// without a copy.
    /// </summary>
    internal class SslConfiguration : SslConfigurationKey
    {
        public SslConfiguration(ushort port
                        , IPAddress address
                        , Guid appId
                        , string certStoreName
                        , byte[] certificateHash
                        , uint revocationFreshnessTime
                        , uint revocationUrlRetrievalTimeout
                        , string sslCtlIdentifier
                        , string sslCtlStoreName
                        , ClientCertCheckMode certCheckMode
                        , SslConfigFlag flags)
    : base(address, port)
        {
            AppId = appId;
            CertStoreName = certStoreName;
            CertificateHash = certificateHash;
            RevocationFreshnessTime = revocationFreshnessTime;
            RevocationUrlRetrievalTimeout = revocationUrlRetrievalTimeout;
            SslCtlIdentifier = sslCtlIdentifier;
            SslCtlStoreName = sslCtlStoreName;
            CertCheckMode = certCheckMode;
            Flags = flags;
        }

        public Guid AppId { get; }
        public string CertStoreName { get; }
        public uint RevocationFreshnessTime { get; }
        public uint RevocationUrlRetrievalTimeout { get; }
        public string SslCtlIdentifier { get; }
        public string SslCtlStoreName { get; }
        public byte[] CertificateHash { get; }
        public ClientCertCheckMode CertCheckMode { get; }
        public SslConfigFlag Flags { get; }
    }
}
