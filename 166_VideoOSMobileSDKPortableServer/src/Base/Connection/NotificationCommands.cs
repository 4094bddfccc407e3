/*
 * Registers a device for notifications, sends notifications and sends heartbeats over the shared
 * connection, and exposes the connection's error state. Registration first encrypts, through the
 * concrete connection, each of the device token, three optional parameters and device name that
 * the parameters report as set, then writes the parameters into a RegisterForNotifications
 * command. Sending a notification writes the parameters as given, and a heartbeat carries its
 * content as the command's single item. The blocking overloads reuse the callback forms without
 * callbacks and wrap what ProcessResult returns for the given timeout.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class NotificationCommands : INotificationsAsync,INotificationsSync, IErrorResult
    {
        private readonly IConnection _connection;
        /// <summary>
        /// Backs the error properties at the end of the class; null when the connection does not
        /// implement IErrorResult.
        /// </summary>
        private readonly IErrorResult _errorResult;

        public NotificationCommands(IConnection connection)
        {
            _connection = connection;
            _errorResult = connection as IErrorResult;            
        }
        public IAsyncResult RegisterForNotifications(NotificationParams notificationParams, OnResponse<RegisterForNotificationsResponse> onSuccess = null, OnResponse<RegisterForNotificationsResponse> onFail = null)
        {
            var command = new Command();

            command.SetCommandKind(Command.CommandKinds.RegisterForNotifications);

            // GetEncryptedText is reached through the concrete Connection type; the as cast leaves
            // this null for any other IConnection implementation.
            var videoOSConnection = _connection as Connection;
            // Each check passes one mask bit and treats ErrorCodes.OK as the field being set; a
            // field whose check returns anything else is left untouched and is not encrypted.
            if (notificationParams.CheckNotificationParams((uint)NotificationParamsHelper.ParamMask.DeviceToken) == ErrorCodes.OK)
            {
                // The field is overwritten in place with the encrypted text, so the value later
                // written into the command is the encrypted one.
                notificationParams.DeviceToken = videoOSConnection.GetEncryptedText(notificationParams.DeviceToken);
            }
            if (notificationParams.CheckNotificationParams((uint)NotificationParamsHelper.ParamMask.OptionalParamX) == ErrorCodes.OK)
            {
                notificationParams.OptionalParamX = videoOSConnection.GetEncryptedText(notificationParams.OptionalParamX);
            }
            if (notificationParams.CheckNotificationParams((uint)NotificationParamsHelper.ParamMask.OptionalParamY) == ErrorCodes.OK)
            {
                notificationParams.OptionalParamY = videoOSConnection.GetEncryptedText(notificationParams.OptionalParamY);
            }
            if (notificationParams.CheckNotificationParams((uint)NotificationParamsHelper.ParamMask.OptionalParamZ) == ErrorCodes.OK)
            {
                notificationParams.OptionalParamZ = videoOSConnection.GetEncryptedText(notificationParams.OptionalParamZ);
            }
            if (notificationParams.CheckNotificationParams((uint)NotificationParamsHelper.ParamMask.DeviceName) == ErrorCodes.OK)
            {
                notificationParams.DeviceName = videoOSConnection.GetEncryptedText(notificationParams.DeviceName);
            }

            // Must come after the encryption steps above, otherwise the command would carry the
            // values as the caller supplied them.
            notificationParams.ConvertToCommand(ref command);
            
            // The factory gives callbacks a RegisterForNotificationsResponse instead of the base
            // type.
            return _connection.SendCommand(command, onSuccess, onFail, response => new RegisterForNotificationsResponse(response));
        }

        public IAsyncResult SendNotification(NotificationParams notificationParams, OnResponse<SendNotificationResponse> onSuccess = null, OnResponse<SendNotificationResponse> onFail = null)
        {
            var command = new Command();

            command.SetCommandKind(Command.CommandKinds.SendNotification);
            // No field is encrypted here; the parameters go into the command exactly as given.
            notificationParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail, responce => new SendNotificationResponse(responce));
        }

        public IAsyncResult SendHeartbeat(HeartbeatContent content, OnResponse<SendHeartbeatResponse> onSuccess = null, OnResponse<SendHeartbeatResponse> onFail = null)
        {
            var command = new Command();

            command.SetCommandKind(Command.CommandKinds.SendHeartbeat);
            
            // No parameters object is involved: SerializableHeartbeat turns the content into the
            // one item the command carries.
            command.Items = new List<SerializableItem>{SerializableHeartbeat.GetItem(content)};

            return _connection.SendCommand(command, onSuccess, onFail, responce => new SendHeartbeatResponse(responce));
        }

        public RegisterForNotificationsResponse RegisterForNotifications(NotificationParams notificationParams, TimeSpan timeout)
        {
            // Sent with no callbacks; the outcome is read only through ProcessResult with the
            // timeout.
            var registerForNotificationsResult = RegisterForNotifications(notificationParams);
            return new RegisterForNotificationsResponse(_connection.ProcessResult(registerForNotificationsResult, timeout));
        }

        public SendNotificationResponse SendNotification(NotificationParams notificationParams, TimeSpan timeout)
        {
            var sendNotificationResult = SendNotification(notificationParams);
            return new SendNotificationResponse(_connection.ProcessResult(sendNotificationResult, timeout));
        }

        public SendHeartbeatResponse SendHeartbeat(HeartbeatContent content, TimeSpan timeout)
        {
            var sendHeartbeatResult = SendHeartbeat(content);
            return new SendHeartbeatResponse(_connection.ProcessResult(sendHeartbeatResult, timeout));
        }
        /// <summary>
        /// These forward to the connection, so they report the same state as any other command
        /// class built over that connection.
        /// </summary>
        public Command.CommandResultTypes Result => _errorResult.Result;
        public string ErrorMessage => _errorResult.ErrorMessage;
        public ErrorCodes ErrorCode => _errorResult.ErrorCode;
    }
}
