/*
 * Holds an immutable set of four WCF timeouts that the client factories apply through GetBinding.
 * ToString produces the text that LogConfigurationServiceClientFactory.Create writes to its debug
 * log.
 */
using System;
using System.Globalization;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    internal class LogServiceClientBindingParameters
    {
        /// <summary>
        /// Defaults to 10 minutes for open, close and receive, but only 1 minute for send.
        /// </summary>
        public LogServiceClientBindingParameters()
        {
            OpenTimeout = TimeSpan.FromMinutes(10);
            CloseTimeout = TimeSpan.FromMinutes(10);
            SendTimeout = TimeSpan.FromMinutes(1);
            ReceiveTimeout = TimeSpan.FromMinutes(10);
        }

        public LogServiceClientBindingParameters(TimeSpan openTimeout, TimeSpan closeTimeout, TimeSpan sendTimeout,
            TimeSpan receiveTimeout)
        {
            OpenTimeout = openTimeout;
            CloseTimeout = closeTimeout;
            SendTimeout = sendTimeout;
            ReceiveTimeout = receiveTimeout;
        }

        public TimeSpan OpenTimeout { get; }
        public TimeSpan CloseTimeout { get; }
        public TimeSpan SendTimeout { get; }
        public TimeSpan ReceiveTimeout { get; }

        /// <summary>
        /// The doubled braces become literal braces, and TimeSpan uses invariant formatting. For
        /// example, the defaults give "{ OpenTimeout: 00:10:00, CloseTimeout: 00:10:00,
        /// SendTimeout: 00:01:00, ReceiveTimeout: 00:10:00 }".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{{ OpenTimeout: {0}, CloseTimeout: {1}, SendTimeout: {2}, ReceiveTimeout: {3} }}", OpenTimeout,
                CloseTimeout, SendTimeout, ReceiveTimeout);
        }
    }
}
