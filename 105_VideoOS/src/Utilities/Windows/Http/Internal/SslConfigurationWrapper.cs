/*
 * Exposes a native SslConfiguration record through the public ISslConfiguration interface;
 * HttpSysConfig creates one for each record it reads. Scalar values pass through unchanged. The
 * check mode and flags are converted on every property read, so an unmapped check mode throws when
 * that property is read, not when the wrapper is built.
 */
using System;
using System.Net;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    internal class SslConfigurationWrapper : ISslConfiguration, ISslConfigurationKey
    {
        private SslConfiguration Config { get; }

        public SslConfigurationWrapper(SslConfiguration config)
        {
            // A null record is rejected here so that the property getters never need to check.
            if (config == null) { throw new ArgumentNullException("config"); }

            Config = config;
        }

        public IPAddress Address
        {
            get { return Config.Address; }
        }

        public ushort Port
        {
            get { return Config.Port; }
        }

        public Guid ApplicationId
        {
            get { return Config.AppId; }
        }

        public string CertificateStoreName
        {
            get { return Config.CertStoreName; }
        }

        public byte[] GetCertificateHash()
        {
            // Returns the stored array itself, so changes made by the caller alter the wrapped
            // record.
            return Config.CertificateHash;
        }

        public ClientCertificateCheckMode DefaultCertCheckMode
        {
            get { return Config.CertCheckMode.ToManaged(); }
        }

        public uint DefaultRevocationFreshnessTime
        {
            get { return Config.RevocationFreshnessTime; }
        }

        public uint DefaultRevocationUrlRetrievalTimeout
        {
            get { return Config.RevocationUrlRetrievalTimeout; }
        }

        public string DefaultSslCtlIdentifier
        {
            get { return Config.SslCtlIdentifier; }
        }

        public string DefaultSslCtlStoreName
        {
            get { return Config.SslCtlStoreName; }
        }

        public SslConfigOptions DefaultFlags
        {
            get { return Config.Flags.ToManaged(); }
        }

    }
}
