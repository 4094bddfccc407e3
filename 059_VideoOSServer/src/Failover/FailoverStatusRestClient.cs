/*
 * Thin REST client that asks a failover server for status updates through an
 * HttpClientCommunicator whose token handler draws on the server's failover token cache.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;

using VideoOS.Common.Integration.WebApi;
using VideoOS.Management.Common;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities;
using VideoOS.Utilities.Logging;

namespace VideoOS.Server.Failover
{
    public class FailoverStatusRestClient : IDisposable
    {
        private HttpClientCommunicator communicator;

        private bool disposedValue = false;

        public FailoverStatusRestClient(Uri uri)
        {
            var tokenHandler = new ServerAccessTokenHandler(Server.Instance.FailoverServerTokenCache);

            communicator = new HttpClientCommunicator(uri, Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler, null);
        }

        public async Task<FailoverStatusDto> GetFailoverStatusUpdates(Guid sessionId, TimeSpan timeout)
        {
            // The timeout is sent as whole seconds, truncated, so 15.9 s goes as 15; the invariant
            // culture keeps Guid and number formatting independent of the machine locale.
            var result = await this.communicator.ReceiveAsync<FailoverStatusDto>(string.Format(CultureInfo.InvariantCulture, "api/failover/getfailoverstatusupdates?sessionId={0}&timeout={1}", sessionId, (int)timeout.TotalSeconds));

            return result;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guarded by disposedValue, so a second Dispose does nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    communicator?.Dispose();
                    communicator = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
             
        }
    }
}
