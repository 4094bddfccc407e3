using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements IRegisteredDevices commands.
    /// </summary>
    public class RegisteredDevicesCommands : IRegisteredDevicesAsync
    {
        private readonly IConnection _connection;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="connection"></param>
        public RegisteredDevicesCommands(IConnection connection)
        {
            _connection = connection;
        }

        #region IRegisteredDevicesSync
        /// <summary>
        /// Gets registered devices.
        /// </summary>
        /// <param name="timeout"></param>
        public GetRegisteredDevicesResponse GetRegisteredDevices(TimeSpan timeout)
        {
            // Passing nulls selects the callback overload; the reply is collected only through
            // ProcessResult.
            IAsyncResult asyncResult = GetRegisteredDevices(null, null);
            return new GetRegisteredDevicesResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        /// <summary>
        /// Sets registeredDevices state.
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="timeout"></param>
        public BaseCommandResponse SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices, TimeSpan timeout)
        {
            IAsyncResult asyncResult = SetRegisteredDevicesState(devices, null, null);
            return _connection.ProcessResult(asyncResult, timeout);
        }
        #endregion IRegisteredDevicesSync

        #region IRegisteredDevicesAsync
        /// <summary>
        /// Gets registered devices.
        /// </summary>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GetRegisteredDevices(OnResponse<GetRegisteredDevicesResponse> onSuccess = null, OnResponse<GetRegisteredDevicesResponse> onFail = null)
        {
            Command tr = new Command();
            tr.SetCommandKind(Command.CommandKinds.GetRegisteredDevices);

            return _connection.SendCommand(tr, onSuccess, onFail, (response) => new GetRegisteredDevicesResponse(response));
        }

        /// <summary>
        /// Sets registeredDevices state.
        /// </summary>
        /// <param name="devices">Devices to set state for.</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            Command tr = new Command();
            tr.SetCommandKind(Command.CommandKinds.SetRegisteredDevicesState);
            // The devices are copied into a list here, so the sequence is enumerated once when the
            // command is built; a null devices throws before anything is sent.
            tr.RegisteredDevices = new RegisteredDevices(devices.ToList());

            return _connection.SendCommand(tr, onSuccess, onFail);
        }
        #endregion IRegisteredDevicesAsync
    }
}
