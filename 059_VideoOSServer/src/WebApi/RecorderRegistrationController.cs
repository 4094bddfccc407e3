/*
 * Handles the recorder registration lifecycle: registering, unregistering, updating recorder
 * information, keep-alives and validating the address a recorder publishes for the server to reach
 * it. Registration is gated by the communication manager's attach-work slot, which is released in
 * a finally block so every path that acquired it gives it back. Keep-alive combines the manager's
 * availability check with the shared token cache, and only a successful keep-alive confirms
 * communication to the optional service discovery engine. Address validation calls back to the
 * recorder over HTTP with a server access token. It maps each kind of failure to a 503 with a
 * retry delay and an AddressValidationResponse describing the cause.
 */
using System;
using System.Web.Http;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Server;
using ErrorResponseModel = VideoOS.Common.Integration.WebApi.ErrorResponseModel;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using VideoOS.Server.WebApi.Customizations;
using VideoOS.Server.RecorderCommunication;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Sockets;
using System.IO;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.WebApi
{
    [RoutePrefix("api/recorders/{serviceid:guid}/registration")]
    public sealed class RecorderRegistrationController : ApiController
    {
        // NOTE This is an internal class and only the creation of this class is considered non-breaking.
        //      The remaining methods are part of the external rest API used by all recorders.

        private readonly IRecorderCommManager _communicationManager;
        /// <summary>
        /// Echoed back unchanged in every successful registration response.
        /// </summary>
        private readonly TimeSpan _serviceDiscoveryTimeout;
        /// <summary>
        /// May be null; KeepAlive uses a null-conditional call, so a missing engine only skips the
        /// confirmation.
        /// </summary>
        private readonly IServiceDiscoveryEngine _serviceDiscoveryEngine;
        /// <summary>
        /// Supplies the required URI scheme, reconnection delay, decompression method and
        /// connection timeout used by registration and address validation.
        /// </summary>
        private readonly IWebApiConfig _webApiConfig;
        /// <summary>
        /// Shared token cache: KeepAlive fails when its token has expired, and address validation
        /// builds its access token handler from it.
        /// </summary>
        private readonly ITokenCache _tokenCache;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        /// <summary>
        /// Creating this controller class can only make the assumption that all members of the communication manager interface exists.
        /// That is not true of every constructor in the manager class, but it must be true for the one client that uses this manager.
        /// </summary>
        /// <param name="communicationManager">The communication manager to use</param>
        /// <param name="serviceDiscoveryTimeout">The service discovery timeout to use. If invalid, the default value is used.</param>
        /// <param name="serviceDiscoveryEngine">The service discovery engine, or null of DI is used to inject one</param>
        /// <param name="config">The web api config</param>
        /// <param name="tokenCache">The access token cache</param>
        /// <param name="logger">The logger</param>
        internal RecorderRegistrationController(IRecorderCommManager communicationManager, TimeSpan serviceDiscoveryTimeout, IServiceDiscoveryEngine serviceDiscoveryEngine, IWebApiConfig config, ITokenCache tokenCache, Microsoft.Extensions.Logging.ILogger logger)
        {
            _communicationManager = communicationManager;
            _serviceDiscoveryTimeout = serviceDiscoveryTimeout;
            _serviceDiscoveryEngine = serviceDiscoveryEngine;
            _webApiConfig = config;
            _tokenCache = tokenCache;
            _logger = logger;
        }


        [HttpPost]
        [Route("registerrecorder")]
        public IHttpActionResult RegisterRecorder(Guid serviceId, [FromBody] RegisterRecorderModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The scheme comparison ignores case, so https and HTTPS match; a mismatch returns 400
            // before any attach slot is taken, which is why this check comes before
            // RequestAttachRecorderWork.
            if (!_webApiConfig.Scheme.Equals(model.ServerCommunicationWebApiUri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return BadRequest(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Recorder must use {0} scheme", _webApiConfig.Scheme));
            }

            // When the manager refuses attach work, the recorder gets 503 with a retry delay of
            // the configured reconnection sleep in whole seconds; the int cast truncates, so 7.9 s
            // becomes 7. Nothing is released on this path because nothing was acquired.
            if (!_communicationManager.RequestAttachRecorderWork())
            {
                return new ServiceUnavailableStatusCodeResult((int)_webApiConfig.SleepBetweenRecorderReconnection.TotalSeconds, Request);
            }

            try
            {
                // Connection and attach status start as Unknown with no statuses, and the
                // decompression method and connection timeout come from server config rather than
                // from the request.
                var recorderData = new WebApiRecorderData(
                    model.RecorderId,
                    model.ServerCommunicationWebApiUri,
                    serviceId,
                    (RecordingServerServiceType)model.RecorderServiceType,
                    RecorderConnectionStatus.Unknown,
                    RecorderAttachStatus.Unknown,
                    RecorderStatuses.None,
                    model.Version,
                    _webApiConfig.DecompressionMethod,
                    _webApiConfig.ConnectionTimeout);
                
                // A failover recorder may only register when the manager already has a recording
                // server service for its RecorderId. Otherwise it gets 403 with the master-missing
                // error code, and the finally block still releases the attach slot.
                if (recorderData.ServiceType == RecordingServerServiceType.FailoverServer && _communicationManager.RecorderServerServiceExists(recorderData.RecorderId) == false)
                {
                    var errorResponse = new ErrorResponseModel
                    {
                        ErrorCode = (int)ApplicationErrorCode.FailoverServer_MasterServerMissing,
                        Message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot find failover recorder recording service {0} in the database.", model.RecorderId)
                    };

                    return new ContentStatusCodeResult(System.Net.HttpStatusCode.Forbidden, Request, errorResponse);
                }

                // Registration reports whether the recorder is multipurpose, and the recorder's
                // web service URI is passed as its absolute string.
                var isMultipurpose = _communicationManager.RegisterRecorder(
                    recorderData,
                    new WebApiRecorderEntryFactory(),
                    model.RecorderName,
                    model.HostName,
                    model.WebServiceUri.AbsoluteUri,
                    model.FailoverPort);

                // Compatible is true for a multipurpose recorder or for a version of None or V1; a
                // non-multipurpose recorder reporting any other version gets Compatible false but
                // still a 200.
                var compatible = isMultipurpose || recorderData.RecorderVersion == RecorderVersion.None || recorderData.RecorderVersion == RecorderVersion.V1;
                return Ok(new RegisterRecorderResponseModel
                    {
                        Compatible = compatible,
                        ServiceDiscoveryTimeout = _serviceDiscoveryTimeout
                    });

            }
            catch (RecordingServerUnlicensedException)
            {
                // An unlicensed server becomes 403 with the ServerUnlicensed code, carried in the
                // registration response model rather than in ErrorResponseModel.
                var response = new RegisterRecorderResponseModel
                {
                    ErrorCode = ApplicationErrorCode.ServerUnlicensed,
                    Message = "Recorder is not licensed to register"
                };
                return new ContentStatusCodeResult(System.Net.HttpStatusCode.Forbidden, Request, response);
            }
            finally
            {
                // Runs after every outcome inside the try, including returns and exceptions not
                // caught here, so the attach slot acquired above is always given back.
                _communicationManager.ReleaseAttachRecorderWork();
            }
        }

        [HttpPost]
        [Route("unregisterrecorder")]
        public IHttpActionResult UnregisterRecorder(Guid serviceId)
        {
            // Returns 200 whenever the manager call returns, and this action has no
            // RecorderNotFoundException mapping.
            _communicationManager.UnregisterRecorder(serviceId);
            return Ok();
        }

        [HttpPost]
        [Route("setrecorderinformation")]
        public IHttpActionResult SetRecorderInformation(Guid serviceId, [FromBody] RecorderInformationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            //If we don't have a master server entry, this is a bad state.
            if (_communicationManager.IsRecorderHotStandByFailoverType(serviceId) && _communicationManager.RecorderServerServiceExists(serviceId) == false)
            {
                // Same 403 payload as in registration, but keyed by the route serviceId and
                // reached only for hot-standby failover recorders.
                var errorResponse = new ErrorResponseModel
                {
                    ErrorCode = (int)ApplicationErrorCode.FailoverServer_MasterServerMissing,
                    Message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot find failover recorder recording service {0} in the database.", serviceId)
                };
                return new ContentStatusCodeResult(System.Net.HttpStatusCode.Forbidden, Request, errorResponse);
            }

            // All recorder-reported fields are forwarded as received, with no validation in this
            // action beyond the null-body check.
            _communicationManager.SetRecorderInformation(
                serviceId,
                model.DisplayName,
                model.HostName,
                model.WebserverUri,
                model.ScanRanges,
                model.TimeZone,
                model.DevicePackInfoXml,
                model.FailoverServerPort,
                model.DatabasePort,
                model.FailoverServerId,
                model.Version);
            return Ok();
        }

        [HttpPost]
        [Route("keepalive")]
        public IHttpActionResult KeepAlive(Guid serviceId)
        {
            // An unavailable recorder gets 200 with a false body, which is distinct from the 500
            // returned below for an expired token.
            var recorderFound = _communicationManager.IsRecorderServiceAvailable(serviceId);

            if (recorderFound == false)
            {
                return Ok(false);
            }

            // The token check only runs for available recorders; an expired token yields 500 and
            // skips the discovery confirmation.
            if (_tokenCache.IsTokenExpired())
            {
                _logger.LogError("The token used for communication with the recorder service has expired.");
                return InternalServerError();
            }
            // Reached only when the recorder is available and the token has not expired, and a
            // null engine is tolerated.
            _serviceDiscoveryEngine?.CommunicationConfirmed(serviceId);
            return Ok(true);
        }

        /// <summary>
        /// Validating a public address means that we validate a that we can reach a valid address
        /// and the result is as expected.
        /// </summary>
        /// <param name="serviceId">The service id of the recorder</param>
        /// <param name="validationAddress">The address that should be validated</param>
        [HttpPost]
        [Route("validatepublicaddress")]
        public async Task<IHttpActionResult> ValidatePublicAddress(Guid serviceId, [FromBody]Uri validationAddress)
        {
            if (validationAddress == null)
            {
                return BadRequest();
            }

            // Default reply that a failure branch returns unless it overwrites it; each failure
            // branch updates Message and returns the response with 503.
            var response = new AddressValidationResponse
            {
                WebExceptionStatus = System.Net.WebExceptionStatus.UnknownError,
                Message = "Address could not be validated because of an unknown error."
            };

            try
            {
                // A scheme mismatch here returns 503 with a retry delay of 120, not the 400 that
                // registration uses for the same mismatch.
                if (!_webApiConfig.Scheme.Equals(validationAddress.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    response.Message = System.FormattableString.Invariant($"There was a mismatch between the expected scheme {_webApiConfig.Scheme} and what was received {validationAddress.Scheme}.");
                    return new ServiceUnavailableStatusCodeResult(120, Request, response);
                }

                // The recorder is asked for its own service id through the validation address, and
                // a different id means the address reaches some other service, so the recorder
                // gets 503.
                if (!await ValidateHttpEndpointAsync(validationAddress, "api/recorder/serviceid", serviceId).ConfigureAwait(false))
                {
                    response.Message = System.FormattableString.Invariant($"The received service id does not match what was returned from the validation address.");
                    return new ServiceUnavailableStatusCodeResult(120, Request, response);
                }
            }
            catch (CommunicationException ex)
            {
                // Only a CommunicationException that wraps an HttpRequestException that in turn
                // wraps a WebException is unpacked, and the response is rebuilt from that
                // WebException so its status reaches the recorder.
                if (ex.InnerException is HttpRequestException && ex.InnerException.InnerException is System.Net.WebException)
                {
                    var innerException = ex.InnerException.InnerException as System.Net.WebException;
                    response = new AddressValidationResponse(innerException);
                    //The additional information is included within the inner inner issue. If it exists, use that message instead.
                    if (innerException.Status == System.Net.WebExceptionStatus.ConnectFailure && innerException.InnerException is SocketException)
                    {
                        // For a connect failure, the socket exception's message replaces the
                        // generic one, so a refused connection reports the socket error text.
                        response.Message = innerException.InnerException.Message;
                    }

                    if (innerException.Status == System.Net.WebExceptionStatus.SendFailure && innerException.InnerException is IOException)
                    {
                        // For a send failure, the IO exception's message is used instead.
                        response.Message = innerException.InnerException.Message;
                    }
                    
                    return new ServiceUnavailableStatusCodeResult(120, Request, response);
                }

                //We have some other communication exception. In that case, retry again in 30 seconds.
                response.Message = ex.Message;
                return new ServiceUnavailableStatusCodeResult(30, Request, response);
            }
            catch (VideoOS.Common.Integration.WebApi.TimeoutException)
            {
                response.Message = $"Tried to validate address, but the request timed out.";
                return new ServiceUnavailableStatusCodeResult(30, Request, response);
            }
            catch (AccessTokenException)
            {
                // Token failures arise on the server side, so they are logged and reported with a
                // generic message and the shorter retry delay.
                _logger.LogError("ValidatePublicAddress was called, but a token could not be retrieved.");
                response.Message = $"Internal token error.";
                return new ServiceUnavailableStatusCodeResult(30, Request, response);
            }
            catch (ResponseException ex)
            {
                // The recorder's status code is logged as a structured property and also echoed in
                // the message.
                _logger.LogError("Recorder responded with status code {ExceptionStatusCode} during ValidatePublicAddress.", ex.StatusCode);
                response.Message = $"Tried to validate address, but the recorder responded with status code {ex.StatusCode}";
                return new ServiceUnavailableStatusCodeResult(120, Request, response);
            }
            catch (TrustFailureException)
            {
                // Certificate trust failures are logged with the address and answered with
                // guidance about trusting the recorder's certificate on the Management Server.
                _logger.LogError("The Recorder at {ValidationAddress} has an invalid certificate.", validationAddress);
                response.Message = "Server cannot validate the certificate on the recorder. Please ensure you are using a valid certificate, and that the certificate is trusted on the Management Server.";
                return new ServiceUnavailableStatusCodeResult(120, Request, response);
            }

            // Reached only when neither check returned early and no exception was caught, and this
            // is the only 200 from the action.
            response.Message = "Validation was successful.";
            response.WebExceptionStatus = System.Net.WebExceptionStatus.Success;
            return Ok(response);
        }

        /// <summary>
        /// Opens a one-off communicator to baseAddress with a server access token from the shared
        /// cache, reads a Guid from the endpoint relative to that address, and disposes the
        /// communicator before comparing the Guid with the expected id. Exceptions from the call
        /// propagate to the catch blocks in ValidatePublicAddress.
        /// </summary>
        private async Task<bool> ValidateHttpEndpointAsync(Uri baseAddress, string endpoint, Guid serviceId)
        {
            var retreivedServiceId = Guid.Empty;

            using (var communicator = new HttpClientCommunicator(baseAddress, _logger, new ServerAccessTokenHandler(_tokenCache), (IServiceConnectionStatus)null))
            {
                retreivedServiceId = await communicator.ReceiveAsync<Guid>(endpoint);
            }

            return retreivedServiceId.Equals(serviceId);
        }
    }
}
