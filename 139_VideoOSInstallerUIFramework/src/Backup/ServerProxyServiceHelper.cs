/*
 * Builds WCF bindings for the server proxy service. GetBinding returns a basic HTTP binding that
 * can switch to HTTPS transport security and sends no client credential. GetWSHttpBinding returns
 * a WS binding that authenticates with Windows credentials at message level. Both raise the
 * message size, buffer pool and reader quotas to their maximums so that large payloads fit.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Xml;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// This class provides access to the Server Proxy Binding.
    /// <summary>
    public static class ServerProxyServiceHelper
    {
        /// <summary>
        /// Returns the proper binding for the Service based on the
        /// isSecure parameter.
        /// <summary>
        /// <param name="isSecure">
        /// True to retrieve the secure configuration, false to retrieve
        /// the basic configuration.
        /// </param>
        public static Binding GetBinding(bool isSecure)
        {
            BasicHttpBinding basicHttpBinding = new BasicHttpBinding();

            basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // 2147483647 is int.MaxValue, the largest size allowed for a received message and for
            // the buffer pool.
            basicHttpBinding.MaxReceivedMessageSize = 2147483647L;
            basicHttpBinding.MaxBufferPoolSize = 2147483647L;
            // Timeouts are only raised to five minutes while a debugger is attached, so a pause at
            // a breakpoint does not time out the call. Otherwise the WCF defaults apply.
            if (Debugger.IsAttached)
            {
                basicHttpBinding.ReceiveTimeout = TimeSpan.FromMinutes(5);
                basicHttpBinding.SendTimeout = TimeSpan.FromMinutes(5);
            }

            // Replacing the whole quotas object sets every reader quota to its maximum, including
            // string content length.
            basicHttpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

            // Transport mode means HTTPS; None sends over plain HTTP.
            basicHttpBinding.Security.Mode = isSecure ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
            basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            basicHttpBinding.Namespace = @"http://schemas.videoos/ServerProxyService/2008/06/Vmo/01";
            return basicHttpBinding;
        }
        public static Binding GetWSHttpBinding()
        {
            // Every timeout is ten minutes. The reliable session is disabled, so its ordering and
            // inactivity settings do not apply.
            return new WSHttpBinding() { Security = { Message = { ClientCredentialType = MessageCredentialType.Windows } }, MaxBufferPoolSize = 2147483647L, MaxReceivedMessageSize = 2147483647L, CloseTimeout = TimeSpan.FromMinutes(10), ReceiveTimeout = TimeSpan.FromMinutes(10), SendTimeout = TimeSpan.FromMinutes(10), ReliableSession = new OptionalReliableSession() { Ordered = true, InactivityTimeout = TimeSpan.FromMinutes(10.0), Enabled = false }, BypassProxyOnLocal = false, TransactionFlow = false, HostNameComparisonMode = HostNameComparisonMode.StrongWildcard, MessageEncoding = WSMessageEncoding.Text, TextEncoding = System.Text.Encoding.UTF8, UseDefaultWebProxy = true, AllowCookies = false, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
        }
    }
}
