/*
 * Holds the server name, port, credentials and server id used to reach the management server, and
 * builds an HTTP address and a service binding from them. A new instance starts at localhost on
 * port 80. The name and port setters check their value and throw InvalidParameterDRARIVELException
 * when it is bad. GetBinding reads NetworkCredential and ServerUri, so both should be set before
 * it is called.
 */
using System;
using System.Globalization;
using System.Net;

namespace VideoOS.Platform.Util.Security
{
    internal class ConnectionSettings
    {
        private string _serverName;
        private int _serverPort;

        internal string ServerName
        {
            get { return _serverName; }

            set
            {
                ThrowIfUpdatesAreBlocked();
                // Null is rejected but an empty string is accepted, because allowEmpty is passed
                // as true.
                ThrowIfInvalidValue(value, "ServerName", true);

                _serverName = value;
            }
        }

        internal int ServerPort
        {
            get { return _serverPort; }

            set
            {
                ThrowIfUpdatesAreBlocked();
                // Port must lie in 1 to 65535; for example, 0 or 70000 throws and the old value is
                // kept.
                ThrowIfInvalidValue(value, 1, 65535, "ServerPort");

                _serverPort = value;
            }
        }

        internal Uri ServerUri
        {
            // The scheme is always HTTP. With the default port 80, UriBuilder leaves the port out
            // of the address text, while a port such as 8080 is written into it.
            get { return (new UriBuilder(Uri.UriSchemeHttp, ServerName, ServerPort)).Uri; }
        }

        internal NetworkCredential NetworkCredential { get; set; }

        internal ServerId ServerId { get; set; }

        internal ConnectionSettings()
        {
            InitializeDefaultSettings();
        }

        /// <summary>
        /// The binding for the management server's services at <see cref="ServerUri"/>: plain HTTP
        /// with Windows message security, the same binding the service registration client uses
        /// for Windows users.
        /// </summary>
        internal System.ServiceModel.Channels.Binding GetBinding()
        {
            return VideoOS.Platform.Util.Svc.ServiceApiSvcHelper.GetBinding(NetworkCredential, ServerUri, false);
        }

        private void InitializeDefaultSettings()
        {
            // Assigned to the fields directly, so the defaults bypass the setter checks.
            _serverName = "localhost";
            _serverPort = 80;
        }

        private void ThrowIfUpdatesAreBlocked()
        {
        }

        private void ThrowIfInvalidValue(string str, string propertyName, bool allowEmpty)
        {
            if (false == IsValidString(str, allowEmpty))
            {
                throw new InvalidParameterDRARIVELException("Invalid String: " + propertyName + "=" + str);
            }
        }

        /// <summary>
        /// Both bounds are inclusive. The message formats n with the invariant culture, so it reads
        /// the same under any locale.
        /// </summary>
        private void ThrowIfInvalidValue(int n, int minValue, int maxValue, string propertyName)
        {
            if (n < minValue)
            {
                throw new InvalidParameterDRARIVELException("InvalidProperty value " + propertyName + "=" + n.ToString(CultureInfo.InvariantCulture));
            }

            if (n > maxValue)
            {
                throw new InvalidParameterDRARIVELException("InvalidProperty value " + propertyName + "=" + n.ToString(CultureInfo.InvariantCulture));
            }
        }

        private bool IsValidString(string str, bool allowEmpty)
        {
            // Null always fails. An empty string passes only when allowEmpty is true, and any
            // non-empty string passes, including one that is only whitespace.
            return null != str && (allowEmpty || str.Length > 0);
        }
    }
}
