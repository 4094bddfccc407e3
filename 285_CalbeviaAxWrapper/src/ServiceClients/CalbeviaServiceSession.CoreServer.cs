/*
 * Generic layer of the session type that owns one service client of type TClient. SetClient swaps
 * the client, running DetachClient on the old one and AttachClient on the new one so subclasses
 * can hook into it, and Dispose releases the current client before the base class marks the
 * session disposed.
 */
using System;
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
    internal abstract class CalbeviaServiceSession<TClient> : CalbeviaServiceSession where TClient : IDisposable
    {
        private TClient _client;

        protected CalbeviaServiceSession() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _client.LoggedSafeDispose();
            }
            base.Dispose(disposing);
        }

        #region " * Methods "

        /// <summary>
        /// Detach runs before the field changes and attach runs after it, so each hook sees the
        /// client it concerns; passing null only detaches.
        /// </summary>
        protected virtual void SetClient(TClient value)
        {
            if (_client != null)
            {
                DetachClient(_client);
            }

            _client = value;

            if (value != null)
            {
                AttachClient(value);
            }
        }

        protected virtual void AttachClient(TClient client) { }

        protected virtual void DetachClient(TClient client) { }

        #endregion

        #region " * Properties "

        internal TClient Client { get { return _client; } }

        #endregion
    }
}
