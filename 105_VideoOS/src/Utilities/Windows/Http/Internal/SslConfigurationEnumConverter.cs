/*
 * Converts between the native-facing enums ClientCertCheckMode and SslConfigFlag and the public
 * enums ClientCertificateCheckMode and SslConfigOptions. Check-mode conversions are switches over
 * five member pairs in each direction and throw for any value that is not one of the listed cases.
 * Flag conversions start from None, test each of three known bits on its own and OR in the
 * matching bit, so all other bits are silently lost. HttpSysConfig uses ToNative when writing, and
 * SslConfigurationWrapper uses ToManaged when reading.
 */
using System;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    internal static class SslConfigurationEnumConverter
    {
        public static ClientCertificateCheckMode ToManaged(this ClientCertCheckMode value)
        {
            switch (value)
            {
                case ClientCertCheckMode.Enabled:
                    return ClientCertificateCheckMode.EnableRevocationCheck;                  
                case ClientCertCheckMode.NoVerifyRevocation:
                    return ClientCertificateCheckMode.NoRevocationCheck;                    
                case ClientCertCheckMode.CachedRevocationOnly:
                    return ClientCertificateCheckMode.OnlyCachedCertRevocation;                   
                case ClientCertCheckMode.UseRevocationFreshnessTime:
                    return ClientCertificateCheckMode.UseDefaultRevocationFreshnessTime;                    
                case ClientCertCheckMode.NoUsageCheck:
                    return ClientCertificateCheckMode.NoUsageCheck;                   
                default:
                    // With the (string, Exception) overload, the text becomes the exception
                    // message rather than a parameter name.
                    throw new ArgumentOutOfRangeException("Unsupported value of the certificate check mode.", (Exception)null);                   
            }
        }

        public static ClientCertCheckMode ToNative(this ClientCertificateCheckMode value)
        {
            switch (value)
            {
                case ClientCertificateCheckMode.EnableRevocationCheck:
                    return ClientCertCheckMode.Enabled;                    
                case ClientCertificateCheckMode.NoRevocationCheck:
                    return ClientCertCheckMode.NoVerifyRevocation;                    
                case ClientCertificateCheckMode.OnlyCachedCertRevocation:
                    return ClientCertCheckMode.CachedRevocationOnly;                    
                case ClientCertificateCheckMode.UseDefaultRevocationFreshnessTime:
                    return ClientCertCheckMode.UseRevocationFreshnessTime;                    
                case ClientCertificateCheckMode.NoUsageCheck:
                    return ClientCertCheckMode.NoUsageCheck;
                default:
                    throw new ArgumentOutOfRangeException("Unsupported value of the certificate check mode.", (Exception)null);                    
            }
        }

        public static SslConfigOptions ToManaged(this SslConfigFlag value)
        {
            var result = SslConfigOptions.None;
            var original = value;

            // Each bit is tested with mask equality. For example,
            // DoNotRouteToRawIsapiFilters|UseDSMapper yields NoRawFilter|UseDSMapper, and
            // NegotiateClientCertificate stays unset because its bit is absent.
            if ((value & SslConfigFlag.DoNotRouteToRawIsapiFilters) == SslConfigFlag.DoNotRouteToRawIsapiFilters)
            {
                result |= SslConfigOptions.NoRawFilter;
            }

            if ((original & SslConfigFlag.NegotiateClientCertificates) == SslConfigFlag.NegotiateClientCertificates)
            {
                result |= SslConfigOptions.NegotiateClientCertificate;
            }

            if ((original & SslConfigFlag.UseDSMapper) == SslConfigFlag.UseDSMapper)
            {
                result |= SslConfigOptions.UseDSMapper;
            }
          
            return result;
        }

        /// <summary>
        /// Mirrors the SslConfigFlag conversion, so a round trip through both methods keeps only
        /// the three mapped bits.
        /// </summary>
        public static SslConfigFlag ToNative(this SslConfigOptions value)
        {
            var result = SslConfigFlag.None;
            var original = value;

            if ((value & SslConfigOptions.NoRawFilter) == SslConfigOptions.NoRawFilter)
            {
                result |= SslConfigFlag.DoNotRouteToRawIsapiFilters;
            }

            if ((original & SslConfigOptions.NegotiateClientCertificate) == SslConfigOptions.NegotiateClientCertificate)
            {
                result |= SslConfigFlag.NegotiateClientCertificates;
            }

            if ((original & SslConfigOptions.UseDSMapper) == SslConfigOptions.UseDSMapper)
            {
                result |= SslConfigFlag.UseDSMapper;
            }
            return result;
        }
    }
}
