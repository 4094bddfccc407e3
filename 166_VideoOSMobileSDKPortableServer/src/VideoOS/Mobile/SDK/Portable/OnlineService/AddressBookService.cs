/*
 * Process-wide access to the server's address book channel: endpoint get/set, reachability checks,
 * invitations and invitation links. Initialize must run first; it records whether the feature is
 * allowed and, the first time it is allowed, builds the one Connection every call uses. Each
 * request has a callback form that returns the IAsyncResult at once, or null when the service is
 * disabled, not allowed or the send threw (the exception is only logged), and a timeout form that
 * calls it and blocks in _connection.ProcessResult. Endpoint and accessibility replies pass
 * through ProcessResult first, which keeps ExternalIp current.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using static VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.OnlineService
{
    /// <summary>
    /// Service class for working with MobileServer Address Book channel.
    /// The timeout parameter is used for internal control purposes only and
    /// does not affect the timing of calling the callback functions.
    /// In case of callbacks, the method will return immediately, just
    /// starting the connection sequence, and call the specified callback functions later on appropriate event.
    /// </summary>
    public class AddressBookService : IControl, IAddressBookService
    {
        public static TimeSpan AbsDefaultTimeout = TimeSpan.FromMinutes(2);
        bool _enabled = true;
        private Connection _connection;
        /// <summary>
        /// Single shared instance; the constructor is private, so callers go through this field.
        /// </summary>
        public static IAddressBookService Instance = new AddressBookService();
        private bool _featureAllowed;
        private bool _isInitialized;

        /// <summary>
        /// Passed to the Connection built in Initialize.
        /// </summary>
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string> { { "MobileServer-Version", "23.2.34.1" }, { "MobileServer-ProductCode", "1" } }; //"1" - MobileServer for MeltaLio

        /// <summary>
        /// Starts empty and is only replaced by ProcessResult when a reply carries a LocalIp.
        /// </summary>
        string _externalIp = string.Empty;
        private AddressBookService()
        {
            _featureAllowed = false;
        }

        /// <summary>
        /// This IP is reported to use by the Connectivity Service and to be exmploly used
        /// for the P2P connetifity
        /// </summary>
        public string ExternalIp => _externalIp;

        /// <summary>
        /// Updates server capabilities in case some of the configuration values are incorrect or outdated
        /// </summary>
        /// <param name="serverConfigurationParams">Server configuration parameters</param>
        /// <param name="timeout">Command execution timeout</param>
        /// <returns></returns>
        public ServerConfigurationParams UpdateServerCapabilities(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            // Returns null when the feature is not allowed, when sending threw, or when no reply
            // could be wrapped. This method checks _featureAllowed alone, not the Enabled flag.
            ServerConfigurationParams record = null;
            if (_featureAllowed)
            {
                AddressBookServiceResponse result = null;
                IAsyncResult asyncResult = null;
                try
                {
                    // ProcessResult is the only success callback here, so ExternalIp is updated
                    // before the wait below returns.
                    asyncResult = _connection.AddressBookService.SetServerEndpoints(serverConfigurationParams, ProcessResult);
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.UpdateServerCapabilities", e.Message);
                }

                if (asyncResult != null)
                {
                    // Blocks for at most timeout; the reply is then read from AsyncState, and the
                    // "as" cast yields null if it is not a BaseCommandResponse.
                    _connection.ProcessResult(asyncResult, timeout);
                    result = new AddressBookServiceResponse(asyncResult.AsyncState as BaseCommandResponse);
                }

                if (result != null)
                {
                    record = result.ServerConfigurationParams;
                }
            }
            return record; 
        }

        /// <summary>
        /// Initializing connection with AddressBookService command of MobileServer, it must be called one time
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="isAllowed"></param>
        public void Initialize(UriBuilder uri, bool isAllowed)
        {
            // The flag is updated on every call, but the connection is created only once, on the
            // first call with isAllowed true; later calls never replace it, so a different uri is
            // ignored.
            _featureAllowed = isAllowed;
            if (!_isInitialized && isAllowed)
            {
                _isInitialized = true;
                // An "http" scheme maps to the Http channel and anything else to Https; port and
                // path come straight from the builder. Heartbeat is off for this connection.
                _connection = new Connection(uri.Scheme == "http" ? ChannelTypes.Http : ChannelTypes.Https, uri.Host, (uint)uri.Port, uri.Path, false, false, null, _headers, "MeltaLioMobile/Video", "MeltaLioMobile/Audio") { RunHeartBeat = false };
            }
        }

        /// <summary>
        /// Set this flag to false to disable the addressbook service.
        /// </summary>
        public bool Enabled
        {
            // Write-only; IsAllowed combines it with the allowed flag set by Initialize.
            set { this._enabled = value; }
        }

        /// <summary>
        /// Checks if the server's location is accessible from outside of the network.
        /// </summary>
        /// <param name="serverConfigurationParams">Server configuration parameters - exactly one address must be provided in one of the parameters</param>
        /// <param name="onSuccess">Result of the method call is returned in AddressBookServiceResponse via this callback method</param>
        /// <param name="onFail">If the method fails, any error information for any reason including lack of support will be returned in AddressBookServiceResponse.</param>
        public IAsyncResult CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams, OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            IAsyncResult ret = null;
            // When this is false, no request is sent and no callback ever runs; the caller only
            // gets null.
            if (IsAllowed())
            {
                try
                {
                    // Combining delegates runs ProcessResult before onSuccess, so ExternalIp is
                    // already updated when the caller's callback runs; a null onSuccess leaves
                    // just ProcessResult. onFail bypasses ProcessResult.
                    ret = _connection.AddressBookService.CheckServerAccessibility(serverConfigurationParams,
                        new OnResponse<AddressBookServiceResponse>(ProcessResult) + onSuccess, onFail);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.CheckServerAccessibility",
                        ex.Message);
                }
            }
            return ret;
        }

        public IAsyncResult SetServerEndpoints(ServerConfigurationParams serverConfigurationParams, OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            IAsyncResult ret = null;
            if (IsAllowed())
            {
                try
                {
                    // Same chaining as CheckServerAccessibility: ProcessResult runs first, then
                    // the caller's onSuccess.
                    ret = _connection.AddressBookService.SetServerEndpoints(serverConfigurationParams, new OnResponse<AddressBookServiceResponse>(ProcessResult) + onSuccess, onFail);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.SetServerEndpoints", ex.Message);
                }
            }
            return ret;
        }

        public IAsyncResult GetServerEndpoints(ServerConfigurationParams serverConfigurationParams, OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            IAsyncResult ret = null;
            if (IsAllowed())
            {
                try
                {
                    ret = _connection.AddressBookService.GetServerEndpoints(serverConfigurationParams, new OnResponse<AddressBookServiceResponse>(ProcessResult) + onSuccess, onFail);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.GetServerEndpoints", ex.Message);
                }
            }
            return ret;
        }

        public IAsyncResult SendInvitation(InvitationParams invitationParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            IAsyncResult ret = null;
            if (IsAllowed())
            {
                try
                {
                    // Invitation calls are not chained to ProcessResult, because their replies
                    // carry no server configuration.
                    ret = _connection.AddressBookService.SendInvitation(invitationParams, onSuccess, onFail);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.SendInvitation", ex.Message);
                }
            }
            return ret;
        }

        public IAsyncResult GetInvitationLinks(OnResponse<GetInvitationLinksResponse> onSuccess = null, OnResponse<GetInvitationLinksResponse> onFail = null)
        {
            IAsyncResult ret = null;
            if (IsAllowed())
            {
                try
                {
                    ret = _connection.AddressBookService.GetInvitationLinks(onSuccess, onFail);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(LogContent.Error, "AddressBookService.GetInvitationLinks", ex.Message);
                }
            }
            return ret;
        }

        public void Start()
        {
            // Does nothing before Initialize has created the connection.
            _connection?.Start();
        }

        public void Stop()
        {
            if (_connection != null)
            {
                _connection.Stop();
                // The field still holds the disposed connection afterwards, and Initialize will
                // not create a new one.
                _connection.DisposeQuiet();
            }
        }

        public AddressBookServiceResponse SetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            AddressBookServiceResponse ret = null;
            // The callback form is called without callbacks; a null result means the service was
            // disabled or the send failed, and null is returned without waiting.
            var res = SetServerEndpoints(serverConfigurationParams);
            if (res != null)
            {
                // ProcessResult blocks up to timeout and its reply is wrapped; ExternalIp was
                // already updated by the chained callback if the reply arrived.
                ret = new AddressBookServiceResponse(_connection.ProcessResult(res, timeout));
            }
            return ret;
        }

        public AddressBookServiceResponse GetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            AddressBookServiceResponse ret = null;
            var res = GetServerEndpoints(serverConfigurationParams);
            if (res != null)
            {
                ret = new AddressBookServiceResponse(_connection.ProcessResult(res, timeout));
            }
            return ret;
        }

        public AddressBookServiceResponse CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            AddressBookServiceResponse ret = null;
            var res = CheckServerAccessibility(serverConfigurationParams);
            if (res != null)
            {
                ret = new AddressBookServiceResponse(_connection.ProcessResult(res, timeout));
            }
            return ret;
        }

        public BaseCommandResponse SendInvitation(InvitationParams invitationParams, TimeSpan timeout)
        {
            BaseCommandResponse ret = null;
            // Returns the raw BaseCommandResponse, since invitations need no typed wrapper.
            var res = SendInvitation(invitationParams);
            if (res != null)
            {
                ret = _connection.ProcessResult(res, timeout);
            }
            return ret;
        }

        public GetInvitationLinksResponse GetInvitationLinks(TimeSpan timeout)
        {
            GetInvitationLinksResponse ret = null;
            var res = GetInvitationLinks();
            if (res != null)
            {
                // No ProcessResult chaining here either; the links reply is only wrapped.
                ret = new GetInvitationLinksResponse(_connection.ProcessResult(res, timeout));
            }
            return ret;
        }

        private bool IsAllowed()
        {
            // Both must be true: Enabled defaults to true, while _featureAllowed stays false until
            // Initialize passes true.
            return _enabled && _featureAllowed;
        }

        private void ProcessResult(AddressBookServiceResponse result)
        {
            // Only a reply whose mask marks LocalIp as present overwrites ExternalIp; other
            // replies leave the last known value in place.
            if (result != null && result.ServerConfigurationParams != null && result.ServerConfigurationParams.CheckForMask(ServerConfigurationParamsHelper.ParamMask.LocalIp) == true)
            {
                _externalIp = result.ServerConfigurationParams.LocalIp;
            }
        }

        #region Implementation of IErrorResult
        public CommandResultTypes Result
        {
            // These three forward to the connection, so they need Initialize to have created
            // _connection first.
            get { return _connection.Result; }
        }
        public string ErrorMessage
        {
            get { return _connection.ErrorMessage; }
        }
        public ErrorCodes ErrorCode
        {
            get { return _connection.ErrorCode; }
        }


        #endregion
    }
}
