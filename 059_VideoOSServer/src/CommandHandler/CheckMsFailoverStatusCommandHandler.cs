/*
 * Asks a failover cluster's local web server for the resource status of one module and turns the
 * result into an MsFailoverStatusResponse. Execute checks its arguments and calls
 * GetMsFailoverStatusResponse, which calls GetClusterStatusData. That method runs the login and
 * status requests on a background task and waits up to 25 seconds for them. The login posts a form
 * with the fixed user name "admin" and a password decoded through the protection provider, and the
 * status reply is JSON parsed into MsFailoverStatusData. The HttpClient, protection provider and
 * server environment live in static members, so each constructor call replaces them for every
 * instance, and a handler must be constructed before Execute runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Command handler for the CheckMsFailoverStatusCommand.
    /// </summary>
    internal sealed class CheckMsFailoverStatusCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Composite format with one placeholder for the cluster module name, resolved relative to
        /// the cluster base address; for example, the module name "mod1" gives
        /// "api/v1.0/modules/mod1/resources".
        /// </summary>
        private const string SafekitGetStatusRequestAddressPattern = "api/v1.0/modules/{0}/resources";

        /// <summary>
        /// Static and shared by all instances; the login POST and the status GET both go through
        /// this client, so any session the login sets up has to be kept by it.
        /// </summary>
        private static HttpClient _httpClient;
        private static IProtectionProvider _clusterProtectionProvider;

        /// <summary>
        /// Read on each use, so it follows whichever environment the most recent constructor
        /// stored.
        /// </summary>
        private static IServer Server => ServerEnvironment.Server;

        private static IServerEnvironment ServerEnvironment { get; set; }

        public CheckMsFailoverStatusCommandHandler(IServerEnvironment serverEnvironment, IProtectionProvider protectionProvider)
        {
            if (serverEnvironment == null)
            {
                throw new System.ArgumentNullException(nameof(serverEnvironment));
            }

            if (protectionProvider == null)
            {
                throw new System.ArgumentNullException(nameof(protectionProvider));
            }

            _clusterProtectionProvider = protectionProvider;
            ServerEnvironment = serverEnvironment;
            // Unlike the overload below, this overload creates its own client instead of taking
            // one from the caller.
            _httpClient = new HttpClient();
        }

        public CheckMsFailoverStatusCommandHandler(IServerEnvironment serverEnvironment, IProtectionProvider protectionProvider, HttpClient httpClient)
        {
            if (serverEnvironment == null)
            {
                throw new System.ArgumentNullException(nameof(serverEnvironment));
            }

            if (httpClient == null)
            {
                throw new System.ArgumentNullException(nameof(httpClient));
            }

            if (protectionProvider == null)
            {
                throw new System.ArgumentNullException(nameof(protectionProvider));
            }

            _clusterProtectionProvider = protectionProvider;
            ServerEnvironment = serverEnvironment;
            _httpClient = httpClient;
        }

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            // Returns the same instance, since all state the handler uses is static.
            return this;
        }

        /// <summary>
        /// Execute the command on the server.
        /// </summary>
        /// <param name="command">The received <see cref="CommandBase"/> instance. Must be a <see cref="CheckMsFailoverStatusCommand"/> instance.</param>
        /// <param name="state">The <see cref="object"/> instance that implements <see cref="ICallContextInfo"/>.</param>
        /// <param name="responseSink">The <see cref="IResponseSink"/> instance where the response must be delivered.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is CheckMsFailoverStatusCommand cmd is false)
            {
                throw new System.ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (state is ICallContextInfo callContext is false)
            {
                throw new System.ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new System.ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
            }

            // Runs synchronously, so the caller blocks until the cluster answers or the 25 second
            // wait ends.
            responseSink.AddResponse(GetMsFailoverStatusResponse(cmd.ShouldInvokeNodeStartEvent));
        }

        private static ResponseBase GetMsFailoverStatusResponse(bool shouldInvokeNodeStartEvent)
        {
            IEnumerable<MsFailoverStatusData> clusterStatusData;
            try
            {
                // An empty result stands for several different outcomes: timeout, failed login,
                // blank body or unparseable JSON. All of them lead to the warning below.
                clusterStatusData = GetClusterStatusData(ServerEnvironment.ServerConfig.ClusterLocalWebserverUri);

                // Deserializing the JSON literal null yields null, which is why null is tested
                // alongside an empty sequence.
                if (clusterStatusData == null || clusterStatusData.Any() is false)
                {
                    Server.Logger.LogWarning("(CheckMsFailoverStatusCommandHandler) MS Failover cluster status check returned empty result.");
                    return new MsFailoverStatusResponse(false, null);
                }

                // Returns true together with the data only when the caller asked for the check and
                // the remote node needs a NodeStart. Otherwise control falls through to the final
                // return.
                if (shouldInvokeNodeStartEvent && CheckIfNodeStartEventShouldBeInvoked(clusterStatusData))
                {
                    return new MsFailoverStatusResponse(true, clusterStatusData);
                }
            }
            catch (CryptographicException e)
            {
                Server.Logger.LogError("(CheckMsFailoverStatusCommandHandler) Couldn't decipher failover access. Message - {ExceptionMessage}", e.Message);
                return new MsFailoverStatusResponse(false, null);
            }
            catch (System.AggregateException exception)
            {
                // Task.Wait reports failures of the background request, such as
                // HttpRequestException from GetStringAsync, wrapped in AggregateException. Flatten
                // removes nested aggregates before each inner exception is examined.
                foreach (var innerException in exception.Flatten().InnerExceptions)
                {
                    var exceptionLevel = innerException;
                    // Walks the InnerException chain and logs every non-empty message. For
                    // example, an HttpRequestException wrapping a socket error produces two log
                    // entries.
                    do
                    {
                        if (string.IsNullOrEmpty(exceptionLevel.Message) is false)
                        {
                            Server.Logger.LogError("(CheckMsFailoverStatusCommandHandler) MS Failover cluster status check aggregate error: {ExceptionMessage}", exceptionLevel.Message);
                        }

                        exceptionLevel = exceptionLevel.InnerException;
                    }
                    while (exceptionLevel != null);
                }

                return new MsFailoverStatusResponse(false, null);
            }

            // Reached when data exists but no NodeStart is needed or none was asked for, so the
            // status data is returned with false.
            return new MsFailoverStatusResponse(false, clusterStatusData);
        }

        private static IEnumerable<MsFailoverStatusData> GetClusterStatusData(System.Uri clusterAddress)
        {
            var requestTask = Task.Run(() => GetSafekitClusterStatusAsync(clusterAddress));

            // On timeout the method returns an empty sequence, which the caller treats like any
            // other empty result.
            if(requestTask.Wait(System.TimeSpan.FromSeconds(25)))
            {
                return GetStatusDataFromResponseJson(requestTask.Result);
            }
            else
            {
                return Enumerable.Empty<MsFailoverStatusData>();
            }
        }

        private static async Task<bool> SafekitLoginAsync(System.Uri clusterAddress, string username, string password)
        {
            // Resolved as a relative URI, so a base address without a trailing slash has its last
            // path segment replaced.
            var loginAddress = new System.Uri(clusterAddress, "dologin.html");
            var loginCredentials = new Dictionary<string, string>
            {
                { "httpd_username", username },
                { "httpd_password", password },
                { "login", "Login" }
            };
            var formUrlEncodedContent = new FormUrlEncodedContent(loginCredentials);

            var response = await _httpClient.PostAsync(loginAddress, formUrlEncodedContent);
            // A non-success status does not throw here; it is logged, and false makes
            // GetSafekitClusterStatusAsync return an empty string.
            if (response.IsSuccessStatusCode is false)
            {
                Server.Logger.LogWarning("(CheckMsFailoverStatusCommandHandler) The login request failed.");
                Server.Logger.LogWarning("(CheckMsFailoverStatusCommandHandler) Status code: {StatusCode}", response.StatusCode);
                return false;
            }

            return true;
        }

        private static string GetDecryptedPassword()
        {
            string encryptedPassword = ServerEnvironment.ServerConfig.EncodedClusterPassword;
            return _clusterProtectionProvider.Decode(encryptedPassword);
        }

        private static async Task<string> GetSafekitClusterStatusAsync(System.Uri clusterAddress)
        {
            // The password is decoded on every status check, so a decode failure surfaces on this
            // path.
            bool loginSucceeded = await SafekitLoginAsync(clusterAddress, "admin", GetDecryptedPassword());
            if (loginSucceeded is false)
            {
                return string.Empty;
            }

            // The module name comes from ServerConfig.Instance, while the base address comes from
            // ServerEnvironment.ServerConfig.
            var requestPath = string.Format(CultureInfo.InvariantCulture, SafekitGetStatusRequestAddressPattern, ServerConfig.Instance.ClusterModuleName);
            var clusterStatusRequestAddress = new System.Uri(clusterAddress, requestPath);
            var responseBody = await _httpClient.GetStringAsync(clusterStatusRequestAddress);
            return responseBody;
        }

        private static IEnumerable<MsFailoverStatusData> GetStatusDataFromResponseJson(string jsonData)
        {
            // Catches the empty string returned after a failed login, as well as a blank body.
            if (string.IsNullOrWhiteSpace(jsonData))
            {
                Server.Logger.LogWarning("(CheckMsFailoverStatusCommandHandler) The requested status data is not returned properly.");
                return Enumerable.Empty<MsFailoverStatusData>();
            }

            IEnumerable<MsFailoverStatusData> statusData;
            try
            {
                // Only JsonReaderException and JsonSerializationException are turned into an empty
                // result; other exceptions propagate.
                statusData = JsonConvert.DeserializeObject<IEnumerable<MsFailoverStatusData>>(jsonData);
            }
            catch (JsonReaderException e)
            {
                Server.Logger.LogError("(CheckMsFailoverStatusCommandHandler) Failed to read the status data response. Message - {ExceptionMessage}", e.Message);
                return Enumerable.Empty<MsFailoverStatusData>();
            }
            catch (JsonSerializationException e)
            {
                Server.Logger.LogError("(CheckMsFailoverStatusCommandHandler) Failed to parse the status data response. Message - {ExceptionMessage}", e.Message);
                return Enumerable.Empty<MsFailoverStatusData>();
            }

            return statusData;
        }

        /// <summary>
        /// The 'NodeStart' event should be invoked when a remote node is present
        /// and is not both in the 'second' state and 'ready'.
        /// </summary>
        private static bool CheckIfNodeStartEventShouldBeInvoked(
            IEnumerable<MsFailoverStatusData> clusterStatusData)
        {
            // Takes the first entry whose Name matches "remote" without regard to case; if no
            // entry matches, no NodeStart is needed.
            var remoteNode = clusterStatusData.FirstOrDefault(x => x.Name.Equals("remote", System.StringComparison.OrdinalIgnoreCase));
            if (remoteNode == null)
            {
                return false;
            }

            // True unless the State is "second" and the StatusAttr is "ready", both compared
            // without regard to case. For example, State "second" with StatusAttr "ready" gives
            // false, while State "second" with StatusAttr "not_ready" gives true.
            return remoteNode.State.Equals("second", System.StringComparison.OrdinalIgnoreCase) is false || remoteNode.StatusAttr.Equals("ready", System.StringComparison.OrdinalIgnoreCase) is false;
        }
    }
}
