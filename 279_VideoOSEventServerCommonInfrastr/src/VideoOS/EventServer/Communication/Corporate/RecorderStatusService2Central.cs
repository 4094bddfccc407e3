/*
 * Wraps a WCF client for the recorder status SOAP service and supplies the token held by the
 * IServerSessionInfo on every call. The constructor resolves the service address against the given
 * web server URI. It builds the proxy with a binding chosen by URI scheme, then sets certificate
 * validation and a 60-second operation timeout. Each operation calls the proxy once; if that
 * throws, CheckTokenRefreshOrRethrowException either logs in again for a token error or rethrows.
 * After a login the call is repeated exactly once, and any second failure escapes.
 * StartStatusSession yields the id that the subscribe, GetStatus and StopStatusSession calls take.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.EventServer.Communication.Corporate
{
    public class RecorderStatusService2Central : IRecorderStatusService2Central, IDisposable
    {
        private RecorderStatusService2CentralProxy _recorderStatusService2;

        public RecorderStatusService2Central(IServerSessionInfo serverSessionInfo, Uri webServerUri, Guid parentId)
        {
            _serverSessionInfo = serverSessionInfo;
            _parentId = parentId;
            // Uri rules resolve the relative path: a base path without a trailing slash loses its
            // last segment, so a base ending in "/app" drops "app" while one ending in "/app/"
            // keeps it.
            Uri webserviceAddress = new Uri(webServerUri, "RecorderStatusService/RecorderStatusService2.asmx");
            _recorderStatusService2 = null;
            // The flag given to the binding helper is true only when the resolved address uses
            // HTTPS.
            _recorderStatusService2 = new RecorderStatusService2CentralProxy(ManagementServerWcfHelper.GetNonOAuthBinding(webserviceAddress.Scheme == Uri.UriSchemeHttps), ManagementServerWcfHelper.GetEndpointAddress(webserviceAddress));
            ManagementServerWcfHelper.SetupCertificateValidation<RecorderStatusService2Soap>(_recorderStatusService2);
            // Caps each proxy call at 60 seconds on the client side, whatever timeout a request
            // itself carries.
            _recorderStatusService2.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(60);
        }

        /// <summary>
        /// Compares the exception message exactly and case-sensitively against three token errors.
        /// Only those cause a login under the stored parent id and a normal return, so the caller's
        /// retry runs. Any other exception, and any exception thrown by Login itself, leaves this
        /// method.
        /// </summary>
        private void CheckTokenRefreshOrRethrowException(Exception e)
        {
            if (e.Message == "Token invalid" || e.Message == "No token supplied" || e.Message == "Token expired")
            {
                // Try to log in again
                _serverSessionInfo.CommandService.Login(_parentId);
            }
            else
            {
                throw e;
            }
        }

        /// <summary>
        /// Copies the ids into the proxy's list type; callers build a fresh one for the retry too.
        /// </summary>
        private static ArrayOfGuid CreateArrayOfGuid(IEnumerable<Guid> guids)
        {
            var aog = new ArrayOfGuid();
            aog.AddRange(guids);
            return aog;
        }

        public bool Connected
        {
            get
            {
                // Only checks that the proxy object was created, not the state of its channel.
                return _recorderStatusService2 != null;
            }
        }

        public Guid StartStatusSession()
        {
            Guid sessionId;
            try
            {
                // Token is read from the session info at each call rather than cached here.
                sessionId = _recorderStatusService2.StartStatusSession(_serverSessionInfo.Token);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                // This retry runs inside the catch block, so a failure here is not caught again
                // and goes to the caller. Token is read anew after the login.
                sessionId = _recorderStatusService2.StartStatusSession(_serverSessionInfo.Token);
            }
            return sessionId;
        }

        public void StopStatusSession(Guid sessionId)
        {
            try
            {
                _recorderStatusService2.StopStatusSession(_serverSessionInfo.Token, sessionId);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                _recorderStatusService2.StopStatusSession(_serverSessionInfo.Token, sessionId);
            }
        }

        public void SubscribeDeviceStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                // Only the token is refreshed between attempts; the session id and device ids are
                // sent unchanged.
                _recorderStatusService2.SubscribeDeviceStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                _recorderStatusService2.SubscribeDeviceStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
        }

        public void SubscribeEventStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                _recorderStatusService2.SubscribeEventStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                _recorderStatusService2.SubscribeEventStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
        }

        public void SubscribeConfigurationStatus(Guid sessionId, bool subscribe)
        {
            try
            {
                // Configuration status takes a bool instead of an id list; it is forwarded as
                // given.
                _recorderStatusService2.SubscribeConfigurationStatus(_serverSessionInfo.Token, sessionId, subscribe);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                _recorderStatusService2.SubscribeConfigurationStatus(_serverSessionInfo.Token, sessionId, subscribe);
            }
        }

        public void SubscribeHardwareStatus(Guid sessionId, Guid[] ids)
        {
            try
            {
                _recorderStatusService2.SubscribeHardwareStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                _recorderStatusService2.SubscribeHardwareStatus(_serverSessionInfo.Token, sessionId, CreateArrayOfGuid(ids));
            }
        }

        public Status GetStatus(Guid sessionId, int millisecondsTimeout)
        {
            try
            {
                // millisecondsTimeout travels to the server in the request. A value near or above
                // 60000 can outlast the client's 60-second operation timeout, and that timeout
                // exception is not a token error, so it is rethrown.
                return _recorderStatusService2.GetStatus(_serverSessionInfo.Token, sessionId, millisecondsTimeout);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                return _recorderStatusService2.GetStatus(_serverSessionInfo.Token, sessionId, millisecondsTimeout);
            }
        }

        public StorageStatus[] GetRecordingStorageStatus()
        {
            try
            {
                // Storage queries take only the token, not a session id, so they need no
                // StartStatusSession first.
                return _recorderStatusService2.GetRecordingStorageStatus(_serverSessionInfo.Token);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                return _recorderStatusService2.GetRecordingStorageStatus(_serverSessionInfo.Token);
            }
        }

        public StorageStatus[] GetArchiveStorageStatus()
        {
            try
            {
                return _recorderStatusService2.GetArchiveStorageStatus(_serverSessionInfo.Token);
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                return _recorderStatusService2.GetArchiveStorageStatus(_serverSessionInfo.Token);
            }
        }

        public VideoDeviceStatistics[] GetVideoDeviceStatistics(Guid[] ids)
        {
            try
            {
                return _recorderStatusService2.GetVideoDeviceStatistics(_serverSessionInfo.Token, CreateArrayOfGuid(ids));
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                return _recorderStatusService2.GetVideoDeviceStatistics(_serverSessionInfo.Token, CreateArrayOfGuid(ids));
            }
        }

        public AudioDeviceStatistics[] GetAudioDeviceStatistics(Guid[] ids)
        {
            try
            {
                // Like the video statistics call, this needs no status session and retries once
                // after a token error.
                return _recorderStatusService2.GetAudioDeviceStatistics(_serverSessionInfo.Token, CreateArrayOfGuid(ids));
            }
            catch (Exception e)
            {
                CheckTokenRefreshOrRethrowException(e);
                return _recorderStatusService2.GetAudioDeviceStatistics(_serverSessionInfo.Token, CreateArrayOfGuid(ids));
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Set by Dispose(bool) so the channel teardown runs at most once.
        /// </summary>
        private bool disposedValue = false;        // To detect redundant calls
        /// <summary>
        /// Supplies the token sent on every call and the command service used to log in again.
        /// </summary>
        private IServerSessionInfo _serverSessionInfo;
        /// <summary>
        /// Id passed to Login when a token error is seen.
        /// </summary>
        private Guid _parentId;

        /// <summary>
        /// Marks the instance disposed and closes the proxy channel, aborting it if the close
        /// fails; no member checks the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // With disposing false the channel is left alone and only the flag is set.
                if (disposing && _recorderStatusService2 != null)
                {
                    try
                    {
                        _recorderStatusService2.InnerChannel.Close();
                    }
                    catch (Exception)
                    {
                        // Close can throw, for example on a faulted channel; Abort tears the
                        // channel down without passing that exception on, so Dispose itself does
                        // not throw here.
                        _recorderStatusService2.InnerChannel.Abort();
                    }
                }
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
