/*
 * Builds a BasicHttpBinding with optional TLS and Basic credentials, message and buffer limits
 * raised to the maximum, and one timeout used for both send and close. The OAuth modes and the
 * legacy basic mode share this binding.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml;

namespace VideoOS.WebService.Common.Framework;

internal class Bindings
{
    internal static System.ServiceModel.Channels.Binding GetBasicBinding(bool transport, bool withCredentials, TimeSpan timeout)
    {
        BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
        // The credential type takes effect only when Transport security is selected below.
        if (withCredentials)
        {
            basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
        }

        basicHttpBinding.Security.Mode = transport ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
        basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
        basicHttpBinding.MaxReceivedMessageSize = 2147483647L;
        basicHttpBinding.MaxBufferPoolSize = 2147483647L;
        // With a debugger attached, the timeout becomes ten minutes so that pausing at breakpoints
        // does not time out calls.
        basicHttpBinding.SendTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(10.0) : timeout;
        basicHttpBinding.CloseTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(10.0) : timeout;
        basicHttpBinding.BypassProxyOnLocal = false;
        basicHttpBinding.MessageEncoding = WSMessageEncoding.Text;
        basicHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
        basicHttpBinding.UseDefaultWebProxy = true;
        basicHttpBinding.AllowCookies = false;
        // This replaces every reader quota with its maximum, including the string length set
        // above.
        basicHttpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        return basicHttpBinding;
    }
}
