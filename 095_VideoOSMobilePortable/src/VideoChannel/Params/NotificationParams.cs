using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Logger = VideoOS.Mobile.Portable.Log.Logger;
using LogContent = VideoOS.Mobile.Portable.Log.LogContent;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Class to extract and compose notifications parameters. 
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Every property setter ORs its own bit into _paramMask, so even assigning a default such
        /// as Guid.Empty or null marks that value as present.
        /// </summary>
        private Guid _deviceId;
        private NotificationParamsHelper.CloudType _cloud;
        private String _deviceToken;
        private String _optionalParamX;
        private String _optionalParamY;
        private String _optionalParamZ;
        private String _message;
        private String _validationSLC;
        private Guid _serverId;
        private Guid _alarmId;
        private String _deviceName;
        private uint _settingsFlag;
        /// <summary>
        /// Bit set of NotificationParamsHelper.ParamMask values that were assigned or parsed, and
        /// the only record that CheckNotificationParams and ConvertToCommand consult.
        /// </summary>
        private uint _paramMask;

        /// <summary>
        /// Unique Id, which identifies each device
        /// </summary>
        public Guid DeviceId { get { return _deviceId; } set { _deviceId = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.DeviceId; } }

        /// <summary>
        /// Which cloud the device is registered with
        /// (Apple or Google. on iOS devices the registration is always with Apple)
        /// </summary>
        public NotificationParamsHelper.CloudType Cloud { get { return _cloud; } set { _cloud = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.Cloud; } }

        /// <summary>
        /// Identifies the specific device
        /// </summary>
        public string DeviceToken { get { return _deviceToken; } set { _deviceToken = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.DeviceToken; } }

        /// <summary>
        /// Five parameters are reserved for optional string to be passed from VMS to the app in the push notification message,
        /// currently up to 3 of the parameters are being used.
        /// Optional parameter may be delivered as Push Notification parameter,
        /// or as command to VSSC in response on Push Notification event to VMS.
        /// Optional string might include for example Guid for specific device,
        /// explaining to the app which device the notification is related to.
        /// 
        /// The protocol is not putting any requirements on the content of the optional parameters
        /// for use by possible other vendors or solutions.
        /// The protocol is not reserving or requiring the parameters for using in the reporting.
        /// However, for existing solutions, please refer to the vendor specific section
        /// for required content.
        /// </summary>
        public string OptionalParamX { get { return _optionalParamX; } set { _optionalParamX = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.OptionalParamX; } }

        /// <summary>
        /// Five parameters are reserved for optional string to be passed from VMS to the app in the push notification: ParamX, ParamY, ParamZ
        /// </summary>
        public string OptionalParamY { get { return _optionalParamY; } set { _optionalParamY = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.OptionalParamY; } }

        /// <summary>
        /// Five parameters are reserved for optional string to be passed from VMS to the app in the push notification: ParamX, ParamY, ParamZ
        /// </summary>
        public string OptionalParamZ { get { return _optionalParamZ; } set { _optionalParamZ = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.OptionalParamZ; } }

        /// <summary>
        /// Message does not have to be in English, but for iOS apps it is expected to be handled as unicode text - which means that any other language such as Chinese, Japanese, etc... can be supported as well
        /// </summary>
        public string Message { get { return _message; } set { _message = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.NotificationMessage; } }

        /// <summary>
        /// ServerId associated with the event.  Which server to connect to.
        /// </summary>
        public Guid ServerId { get { return _serverId; } set { _serverId = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.ServerId; } }

        /// <summary>
        /// AlarmId associated with the event
        /// </summary>
        public Guid AlarmId { get { return _alarmId; } set { _alarmId = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.AlarmId; } }

        /// <summary>
        /// Authentication string that must be returned with all responses from the app.
        /// </summary>
        public String ValidationSLC { get { return _validationSLC; } set { _validationSLC = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.ValidationSLC; } }

        /// <summary>
        /// Device Name that was received with notification.  This is the unique name for the VMS in the past, not so unique now considering VMS cloud offering
        /// </summary>
        public String DeviceName { get { return _deviceName; } set { _deviceName = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.DeviceName; } }

        /// <summary>
        /// From V21.1, Flags for notification are sent from VMS: bit 0 reflects the 'Audible' check box (bit=1) 
        /// and bit 1 the 'In Foreground' check box (bit =2)". bit 1: AudibleAlert , bit 2: ForegroundAlert
        /// </summary>
        public uint SettingsFlag { get { return _settingsFlag; } set { _settingsFlag = value; _paramMask |= (uint)NotificationParamsHelper.ParamMask.Settings; } }


        /// <summary>
        /// Default constructor
        /// </summary>
        public NotificationParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Constructor with Initialization of parameters using command
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public NotificationParams(Command tCommand, uint unMaskToCheck = 3969u)
        {
            // The mask is reset before parsing, so only the values found in the command are marked
            // as present.
            InternalInit();
            // Failures inside InitFromCommand are caught and logged, so the constructor still
            // returns an object; call CheckNotificationParams to find out what was parsed.
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = 0;
        }

        /// <summary>
        /// Should obsolete content of this class and fill it with content of given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public NotificationParams InitFromCommand(Command tCommand, uint unMaskToCheck = 3969u)
        {
            try
            {
                // An empty string gives Guid.Empty, but any other text that is not a Guid makes
                // the Guid constructor throw, which ends the whole parse in the catch below.
                ParamsHelper.Convertion<Guid> guidConvertorGuid = (x) =>
                {
                    if (x != String.Empty)
                        return new Guid(x);
                    return Guid.Empty;
                };
                // Text that is not a valid uint, including a negative number, becomes 0 rather
                // than failing the parse.
                ParamsHelper.Convertion<uint> uintConvertor = (x) =>
                {
                    uint holdVal;
                    if (uint.TryParse(x, out holdVal))
                        return holdVal;
                    else
                        return 0;
                };


                // Clearing the mask first makes this call replace earlier state; fields that are
                // absent from the command keep their old values but lose their present bit.
                _paramMask = 0;

                // The wire keys below are fixed and must match ConvertToCommand exactly; for
                // example DeviceToken travels as "X", the message as "loc-key" and ValidationSLC
                // as "S".
                var inputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // Convert DeviceId Parameter
                ConvertParameter(inputParams, "DeviceId", ref _deviceId, NotificationParamsHelper.ParamMask.DeviceId, guidConvertorGuid, unMaskToCheck, false);

                // Convert Cloud Parameter
                ConvertParameter(inputParams, "Cloud", ref _cloud, NotificationParamsHelper.ParamMask.Cloud, EnumsHelper.EnumConverter<NotificationParamsHelper.CloudType>, unMaskToCheck, false);

                // Convert DeviceToken Parameter
                ConvertParameter(inputParams, "X", ref _deviceToken, NotificationParamsHelper.ParamMask.DeviceToken, (x) => { return x; }, unMaskToCheck, false);

                // Convert OptionalParamX Parameter
                ConvertParameter(inputParams, "PX", ref _optionalParamX, NotificationParamsHelper.ParamMask.OptionalParamX, (x) => { return x; }, unMaskToCheck, false);

                // Convert OptionalParamY Parameter
                ConvertParameter(inputParams, "PY", ref _optionalParamY, NotificationParamsHelper.ParamMask.OptionalParamY, (x) => { return x; }, unMaskToCheck, false);

                // Convert OptionalParamZ Parameter
                ConvertParameter(inputParams, "PZ", ref _optionalParamZ, NotificationParamsHelper.ParamMask.OptionalParamZ, (x) => { return x; }, unMaskToCheck, false);

                // Convert Message Parameter
                ConvertParameter(inputParams, "loc-key", ref _message, NotificationParamsHelper.ParamMask.NotificationMessage, (x) => { return x; }, unMaskToCheck, false);

                // Convert ServerId Parameter
                ConvertParameter(inputParams, "ServerId", ref _serverId, NotificationParamsHelper.ParamMask.ServerId, guidConvertorGuid, unMaskToCheck, false);

                // Convert AlarmId Parameter
                ConvertParameter(inputParams, "AlarmId", ref _alarmId, NotificationParamsHelper.ParamMask.AlarmId, guidConvertorGuid, unMaskToCheck, false);

                // Convert S Parameter
                ConvertParameter(inputParams, "S", ref _validationSLC, NotificationParamsHelper.ParamMask.ValidationSLC, (x) => { return x; }, unMaskToCheck, false);

                // Convert DeviceName Parameter
                ConvertParameter(inputParams, "DeviceName", ref _deviceName, NotificationParamsHelper.ParamMask.DeviceName, (x) => { return x; }, unMaskToCheck, false);

                // Convert Settings Parameter
                ConvertParameter(inputParams, "Settings", ref _settingsFlag, NotificationParamsHelper.ParamMask.Settings, uintConvertor, unMaskToCheck, false);
            }
            catch (Exception exc)
            {
                // An exception stops parsing at the failing key, so later keys stay unparsed and
                // their bits stay clear, while earlier bits stay set.
                Logger.Instance.Log(LogContent.Error, "NotificationParams.InitFromCommand", exc.Message);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, NotificationParamsHelper.ParamMask tSuccMask,
                                            ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            // The shared helper updates _paramMask through ref, so the success bit belongs to this
            // instance's mask.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
                                            NotificationParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            // The current _paramMask goes to the helper together with each bit, so only values
            // marked as present are eligible to be written.
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }
        /// <summary>
        /// Should convert any valid param from set class into given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="paramsType"></param>
        public NotificationParams ConvertToCommand(ref Command tCommand, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            try
            {
                // Cloud is written as its Description text rather than its enum name, so the
                // receiving side must read it back the same way.
                ParamsHelper.ConvToString<NotificationParamsHelper.CloudType> convCloudType = (x) => { return x.GetDescription(); };

                // The order matters: the dictionary is built from the command first, then filled,
                // and then written back by ConvertFromDictionary; without that last call the new
                // entries do not reach the command.
                tCommand.ConvertToDictionary(paramsType);
                var inputParams = tCommand.GetDictionary(paramsType);

                ConvertParameterTo(inputParams, "DeviceId", _deviceId, NotificationParamsHelper.ParamMask.DeviceId);
                ConvertParameterTo(inputParams, "Cloud", _cloud, NotificationParamsHelper.ParamMask.Cloud, convCloudType);
                ConvertParameterTo(inputParams, "X", _deviceToken, NotificationParamsHelper.ParamMask.DeviceToken);
                ConvertParameterTo(inputParams, "PX", _optionalParamX, NotificationParamsHelper.ParamMask.OptionalParamX);
                ConvertParameterTo(inputParams, "PY", _optionalParamY, NotificationParamsHelper.ParamMask.OptionalParamY);
                ConvertParameterTo(inputParams, "PZ", _optionalParamZ, NotificationParamsHelper.ParamMask.OptionalParamZ);
                ConvertParameterTo(inputParams, "loc-key", _message, NotificationParamsHelper.ParamMask.NotificationMessage);
                ConvertParameterTo(inputParams, "ServerId", _serverId, NotificationParamsHelper.ParamMask.ServerId);
                ConvertParameterTo(inputParams, "AlarmId", _alarmId, NotificationParamsHelper.ParamMask.AlarmId);
                ConvertParameterTo(inputParams, "S", _validationSLC, NotificationParamsHelper.ParamMask.ValidationSLC);
                ConvertParameterTo(inputParams, "DeviceName", _deviceName, NotificationParamsHelper.ParamMask.DeviceName);
                ConvertParameterTo(inputParams, "Settings", _settingsFlag, NotificationParamsHelper.ParamMask.Settings);

                tCommand.ConvertFromDictionary(paramsType);
            }
            catch (Exception exc)
            {
                // A failure here skips ConvertFromDictionary, so entries added before the
                // exception may not reach the command.
                Logger.Instance.Log(LogContent.Error, "NotificationParams.ConvertToCommand", exc.Message);
            }

            return this;
        }
        /// <summary>
        /// Validate all parameters according given mask are presented
        /// (mask is OR'ing bits of the parameters to check)
        /// </summary>
        /// <param name="tMaskToCheck"></param>
        /// <returns></returns>
        public ErrorCodes CheckNotificationParams(uint tMaskToCheck)
        {
            // Returns ErrorCodes.Ok only when ParamsHelper.CheckParams accepts every bit in
            // tMaskToCheck against the bits that are set.
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
        /// <summary>
        /// Checks if specific parameter is present
        /// </summary>
        /// <param name="maskToCheck"></param>
        /// <returns>'True' if parameter is valid</returns>
        public bool HasParameter(NotificationParamsHelper.ParamMask maskToCheck)
        {
            // Passing a combined mask here tests all of its bits together, not any one of them.
            return CheckNotificationParams((uint)maskToCheck) == ErrorCodes.Ok;
        }
    }
}
