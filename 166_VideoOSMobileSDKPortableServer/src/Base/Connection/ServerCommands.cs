using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements all types of queries for server commands.
    /// </summary>
    public class ServerCommands : IErrorResult, ISyncServer, IAsyncServer
    {
        /// <summary>
        /// Commands go out through this connection. Error state is read back from it rather than
        /// stored per command.
        /// </summary>
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult; 

        /// <summary>
        /// Creates an instance of of server commands class
        /// </summary>
        /// <param name="connection">Connection object to send commands</param>
        public ServerCommands(IConnection connection)
        {
            _connection = connection;
            // Null when the connection does not implement IErrorResult. Result, ErrorMessage and
            // ErrorCode dereference it, so they need a connection that does.
            _errorResult = connection as IErrorResult;
        }

        /// <summary>
        /// Synchronous command to retrieve server status.
        /// </summary>
        /// <param name="timeout">User provided timeout for the operation.</param>
        /// <param name="tServerStatusParams">Additional parameters.</param>
        /// <returns>Server status response.</returns>
        public GetServerStatusResponse GetServerStatus(TimeSpan timeout, GetServerStatusParams tServerStatusParams = null)
        {
            // Sends with no callback and hands the result and timeout to the connection. The typed
            // reply is then read from AsyncState, and the cast expects a GetServerStatusResponse
            // there.
            IAsyncResult result = GetServerStatus(null, tServerStatusParams);
            _connection.ProcessResult(result, timeout);
            return (GetServerStatusResponse)result.AsyncState;
        }

        /// <summary>
        /// Synchronous command to Apply Setting
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <param name="timeout">A timeout</param>
        /// <returns>Result</returns>
        public bool ApplySettings(Dictionary<string,string> settings, TimeSpan timeout)
        {
            IAsyncResult result = ApplySettings(settings);
            _connection.ProcessResult(result, timeout);
            // Returns whether the operation completed, not the server's verdict. Check Result or
            // ErrorCode for the outcome.
            return result.IsCompleted;
        }

        /// <summary>
        /// Synchronous Command to get Configuration
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="id">ID</param>
        /// <param name="timeout">A timeout</param>
        /// <returns>Result</returns>
        public GetConfigurationResponse GetConfiguration(string name, Guid id, TimeSpan timeout)
        {
            IAsyncResult result = GetConfiguration(name, id);
            _connection.ProcessResult(result, timeout);
            // Same pattern as GetServerStatus. The cast expects a GetConfigurationResponse in
            // AsyncState.
            return (GetConfigurationResponse)result.AsyncState;
        }

        /// <summary>
        /// Synchronous commagnd to Set Configuration
        /// </summary>
        /// <param name="configItem">Config. Item</param>
        /// <param name="timeout">A timeout</param>
        /// <returns>Result</returns>
        public bool SetConfiguration(ConfigurationItem configItem, TimeSpan timeout)
        {
            IAsyncResult result = SetConfiguration(configItem);
            _connection.ProcessResult(result, timeout);
            // Reports completion only, like ApplySettings.
            return result.IsCompleted;
        }

        /// <summary>
        /// Asynchronous command to retrieve server status.
        /// </summary>
        /// <param name="onResponse">Delegate method to be called upon completion.</param>
        /// <param name="tServerStatusParams">Additional parameters</param>
        /// <returns>Asynchronous result.</returns>
        public IAsyncResult GetServerStatus(OnResponse onResponse = null, GetServerStatusParams tServerStatusParams = null)
        {
            Command command = new Command();
            // Optional parameters are written into the command after the kind is set, so they
            // travel with this request.
            command.SetCommandKind(Command.CommandKinds.GetAllServers); //GetAllServers50 available after 2.5a
            if (tServerStatusParams != null)
            {
                // ConvertToCommand takes the command by ref.
                tServerStatusParams.ConvertToCommand(ref command);
            }
            return _connection.SendCommand(command, onResponse);
        }


        /// <summary>
        /// Asynchronous command to ApplySetting Apply Setting
        /// </summary>
        /// <param name="settings">Settings params</param>
        /// <param name="onResponse">Delegate method to be called upon completion.</param>
        /// <returns>Asynchronous result.</returns>
        public IAsyncResult ApplySettings(Dictionary<string, string> settings, OnResponse onResponse = null)
        {
            Command command = new Command();
            command.SetCommandKind(Mobile.Portable.MetaChannel.Command.CommandKinds.ApplySettings);

            // Settings are copied into the input-params dictionary first. That dictionary is then
            // written back into the command's parameter list, which is what SendCommand transmits.
            settings.DeepCopy(command.ConvertToDictionary(Mobile.Portable.MetaChannel.Command.ParamsType.InputParams));
            command.ConvertFromDictionary(Mobile.Portable.MetaChannel.Command.ParamsType.InputParams); //remember to convert back to make it persistent

            return _connection.SendCommand(command, onResponse);
        }

        /// <summary>
        /// Asynchronous Command to get Configuration
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="id">ID</param>
        /// <param name="onResponse">Delegate method to be called upon completion</param>
        /// <returns>Asynchronous result</returns>
        public IAsyncResult GetConfiguration(string name, Guid id, OnResponse onResponse = null)
        {
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetConfiguration);
            // Name and Id are each optional. A blank name or Guid.Empty is left out, so with
            // neither the request has no input parameters.
            if (!string.IsNullOrWhiteSpace(name))
            {
                command.InputParams.Add(new Parameter("Name", name));
            }
            if (id != Guid.Empty)
            {
                command.InputParams.Add(new Parameter("Id", id.ToString()));
            }
            return _connection.SendCommand(command, onResponse);
        }

        /// <summary>
        /// Asynchronous Command to SetConfiguration
        /// </summary>
        /// <param name="configItem">Config. Item</param>
        /// <param name="onResponse">Delegate method to be called upon completion</param>
        /// <returns>Asynchronous result</returns>
        public IAsyncResult SetConfiguration(ConfigurationItem configItem, OnResponse onResponse = null)
        {
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.SetConfiguration);
            // The item is attached as given. Null is not checked here.
            command.Configuration = configItem;
            return _connection.SendCommand(command, onResponse);
        }

        /// <summary>
        /// Gets a synchronous error code
        /// </summary>
        public Command.CommandResultTypes Result
        {
            // Forwarded to the connection's error state.
            get { return _errorResult.Result; }
        }

        /// <summary>
        /// Gets an asynchronous error message from the command invocation issued by <see cref="ServerCommands"/>
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorResult.ErrorMessage; }
        }

        /// <summary>
        /// Gets an extended error code from the command invocation issued by <see cref="ServerCommands"/> (if any).
        /// </summary>
        public ErrorCodes ErrorCode
        {
            get { return _errorResult.ErrorCode; }
        }
    }
}
