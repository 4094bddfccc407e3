/*
 * Non-generic base of every service session, derived from Component. It holds the shared constants
 * the static helpers read, gives each instance a new InstanceId and records disposal. It also
 * exposes the ServerInfo and ServerUri that derived sessions set during initialisation.
 */
using System;
using System.Text;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Calbevia.AxWrapper.RecorderCommand;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Models;
using System.Net.Security;

namespace Calbevia.AxWrapper.ServiceClients
{
    public abstract partial class CalbeviaServiceSession : System.ComponentModel.Component, IDisposable
    {
        #region " * Constants "

        internal const string AuthType_Basic = "Basic";
        internal const string AuthType_Negotiate = "Negotiate";

        /// <summary>
        /// The domain BuildNetworkCredential assigns when a Basic user name starts with
        /// BasicAuthDomainPrefix, which is this domain followed by a backslash.
        /// </summary>
        internal const string BasicAuthDomain = "[BASIC]";
        internal const string BasicAuthDomainPrefix = "[BASIC]\\";

        internal const long Default_MaxBufferPoolSize = 1024 * 1024; //1MB
        internal const long Default_MaxReceivedMessageSize = int.MaxValue; //2GB
        internal const bool Default_BypassProxyOnLocal = false;
        internal const bool Default_UseDefaultWebProxy = true;
        internal const bool Default_AllowCookies = false;
        internal const bool Default_TransactionFlow = false;
        internal const HostNameComparisonMode Default_HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
        internal const WSMessageEncoding Default_MessageEncoding = WSMessageEncoding.Text;

        internal const string UriScheme_Http = "http";
        internal const string UriScheme_Https = "https";

        #endregion

        /// <summary>
        /// UTF-8 without a byte order mark; this one shared instance backs DefaultTextEncoding.
        /// </summary>
        private static readonly Encoding _defaultTextEncoding = new UTF8Encoding(false);
        private bool _disposed;

        protected CalbeviaServiceSession()
        {
            InstanceId = Guid.NewGuid();
        }

        /// <summary>
        /// The flag is set after base disposal and also on the finalizer path, where disposing is
        /// false; the generic subclass releases its client before calling down to this method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _disposed = true;
        }

        #region " * Properties "

        public Guid InstanceId { get; protected set; }

        public bool IsDisposed { get { return _disposed; } }

        /// <summary>
        /// Gets information about the server to which the service session interacts.
        /// </summary>
        public virtual ServerInfo ServerInfo { get; protected set; }

        /// <summary>
        /// Gets the Uri of the server to which the service session interacts.
        /// </summary>
        public virtual Uri ServerUri { get; protected set; }

        #endregion

        /// <summary>
        /// Keeps the inherited hash code, so hashing stays based on reference identity.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
