/*
 * Sends utility requests over a connection: server status, applying settings, reading and writing
 * configuration, and camera or server capabilities. Each asynchronous method builds a meta-channel
 * command, sets its kind, fills its inputs and passes it to SendCommand, sometimes with a factory
 * that wraps the reply in a typed response. The synchronous overloads call their asynchronous
 * counterparts without callbacks and block in ProcessResult for the timeout. A successful
 * server-level request through GetCapabilities also reports parsed ServerFeatures to the callback
 * given at construction, before the caller's onSuccess runs.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Provides methods for doing Utility operations over Metadata connection.
    /// </summary>
    public class UtilitiesCommands : IErrorResult, IUtilitiesSync, IUtilitiesAsync
    {
        private readonly IConnection _connection;
        /// <summary>
        /// The connection seen as IErrorResult. It is null when the connection does not implement
        /// that interface, and only the obsolete properties read it.
        /// </summary>
        private readonly IErrorResult _errorResult;
        /// <summary>
        /// Receives ServerFeatures parsed from a successful server-level reply; only
        /// GetCapabilities invokes it.
        /// </summary>
        private Action<ServerFeatures> _serverFeatures;

        public UtilitiesCommands(IConnection connection, Action<ServerFeatures> onServerFeatures)
        {
            _connection = connection;
            _errorResult = connection as IErrorResult;
            _serverFeatures = onServerFeatures;
        }

        public GetServerStatusResponse GetServerStatus(GetServerStatusParams serverStatusParams, TimeSpan timeout)
        {
            // serverStatusParams may be null, in which case the asynchronous overload sends a
            // command with only its kind set.
            IAsyncResult asyncResult = GetServerStatus(serverStatusParams);
            return new GetServerStatusResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        public BaseCommandResponse ApplySettings(Dictionary<string, string> settings, TimeSpan timeout)
        {
            var asyncResult = ApplySettings(settings);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        public GetConfigurationResponse GetConfiguration(string name, Guid id, TimeSpan timeout)
        {
            var asyncResult = GetConfiguration(name, id);
            return new GetConfigurationResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        public BaseCommandResponse SetConfiguration(ConfigurationItem configItem, TimeSpan timeout)
        {
            var asyncResult = SetConfiguration(configItem);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Retrieve Capabilities synchronously
        /// </summary>
        /// <param name="tCapabilitiesParams"></param>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public CameraCapabilitiesResponse GetCapabilities(CapabilitiesParams tCapabilitiesParams, TimeSpan timeout)
        {
            var asyncResult = GetCapabilities(tCapabilitiesParams);
            return new CameraCapabilitiesResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        /// <summary>
        /// Retrieve Server level Capabilities synchronously
        /// </summary>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public ServerCapabilitiesResponse GetServerCapabilities(TimeSpan timeout)
        {
            // ItemKind "Server" is what makes GetCapabilities parse and report ServerFeatures, so
            // this blocking call also feeds the construction callback when the reply carries no
            // error.
            var capabilitiesParams = new CapabilitiesParams{ItemKind = "Server"};
            var asyncResult = GetCapabilities(capabilitiesParams);
            return new ServerCapabilitiesResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        /// <summary>
        /// Retrieves server status asynchronously
        /// </summary>
        /// <param name="tServerStatusParams">specifies options for returned properties</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetServerStatus
            (
                GetServerStatusParams tServerStatusParams = null,
                OnResponse<GetServerStatusResponse> onSuccess = null, 
                OnResponse<GetServerStatusResponse> onFail = null
            )
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.GetServerStatus);
            // The null-conditional call skips the parameters when none are given.
            tServerStatusParams?.ConvertToCommand(ref command);

            return _connection.SendCommand(command, onSuccess, onFail, (response) => new GetServerStatusResponse(response));
        }

        public IAsyncResult ApplySettings(Dictionary<string, string> settings, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.ApplySetting);
            // The settings are copied into the dictionary obtained for the input parameters, and
            // ConvertFromDictionary runs on that same input type afterwards. The copy therefore
            // comes first, so the dictionary holds the settings when that call runs.
            VideoOS.Mobile.Portable.Utilities.CollectionsHelper.DeepCopy(
                settings,
                command.ConvertToDictionary(Command.ParamsType.Input));
            command.ConvertFromDictionary(Command.ParamsType.Input);

            return _connection.SendCommand(command, onSuccess, onFail);
        }

        public IAsyncResult GetConfiguration(string name, Guid id, OnResponse<GetConfigurationResponse> onSuccess = null, OnResponse<GetConfigurationResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.GetConfiguration);
            // Both filters are optional. The name is added only if it has a non-whitespace
            // character, and the id only if it is not Guid.Empty. For example, ("", Guid.Empty)
            // adds neither. The id is written with Guid.ToString(), which gives the hyphenated
            // 36-character form.
            if (!String.IsNullOrWhiteSpace(name))
                command.InputParams.Add(new Parameter("Name", name));
            if (id != Guid.Empty)
                command.InputParams.Add(new Parameter("Id", id.ToString()));

            return _connection.SendCommand(command, onSuccess, onFail, (response) => new GetConfigurationResponse(response));
        }

        public IAsyncResult SetConfiguration(ConfigurationItem configItem, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.SetConfiguration);
            // The configuration item is attached to the command whole, not split into input
            // parameters.
            command.Configuration = configItem;

            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Retrieve Capabilities asynchronously
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetCapabilities(CapabilitiesParams tCapabilitiesParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.GetCapabilities);
            tCapabilitiesParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, 
                (response) =>
                {
                    // Features are parsed only when ItemKind equals "Server" exactly (an ordinal,
                    // case-sensitive comparison), the response exists and its code is NoError. A
                    // camera request, or a server reply with an error code, goes straight to
                    // onSuccess.
                    if (tCapabilitiesParams.ItemKind == "Server" && response != null && response.ErrorCode == ErrorCodes.NoError)
                    {
                        ServerFeatures serverFeatures = new ServerFeatures();
                        serverFeatures.InitFromCommand(response.OutputParams);
                        // This runs before the caller's onSuccess, so the features are already
                        // reported when onSuccess sees the response; onFail bypasses this lambda
                        // entirely.
                        _serverFeatures(serverFeatures);
                    }
                    onSuccess?.Invoke(response);
                }, onFail);
        }

        /// <summary>
        /// Retrieve Server level Capabilities asynchronously
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetServerCapabilities(CapabilitiesParams tCapabilitiesParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            // This uses the same command kind as GetCapabilities but passes the caller's callbacks
            // directly, so this path parses and reports no ServerFeatures whatever ItemKind holds.
            command.SetCommandKind(Command.CommandKinds.GetCapabilities);
            tCapabilitiesParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Obsolete with error set to true, so any read is a compile error; each property only
        /// forwards to _errorResult.
        /// </summary>
        [Obsolete("Use the CommandResult from the CommandResponse class instead", true)]
        public Command.CommandResultTypes Result { get { return _errorResult.Result; } }
        [Obsolete("Use the  ErrorMessage from the CommandResponse class instead", true)]
        public string ErrorMessage { get { return _errorResult.ErrorMessage; } }
        [Obsolete("Use the ErrorCode from the CommandResponse class instead", true)]
        public ErrorCodes ErrorCode { get { return _errorResult.ErrorCode; } }
    }
}
