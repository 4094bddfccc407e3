/*
 * Declares the enums used for push-notification registration: result codes, cloud provider types,
 * and a bit mask naming each notification parameter. The key text for each parameter sits in its
 * Description attribute. The file holds declarations only; nothing here reads or sets these
 * values.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class NotificationParamsHelper
    {
        /// <summary>
        /// No explicit values are given, so members count up from 0 in declaration order, with
        /// SentOK as 0 and UnknownError as 5.
        /// </summary>
        public enum NotificationResult
        {
            [Description("SentOK")]
            SentOK,

            [Description("Disconnected")]
            Disconnected,

            [Description("Unregistered")]
            Unregistered,

            [Description("InvalidSLC")]
            InvalidSLC,

            [Description("OnlineServiceCommFailure")]
            OnlineServiceCommFailure,

            [Description("UnknownError")]
            UnknownError
        }

        public enum CloudType
        {
            [Description("Apple")]
            Apple,
            [Description("Google")]
            Google,
            [Description("MS")]
            MS,
            [Description("Google2")]
            Google2
        }

        /// <summary>
        /// Each parameter has its own bit from 0 to 11. Several Description keys are short codes
        /// and are used as written.
        /// </summary>
        public enum ParamMask : uint
        {
            Nothing = 0,

            [Description("DeviceId")]
            DeviceId = 1 << 0,

            [Description("Cloud")]
            Cloud = 1 << 1,

            [Description("X")]
            DeviceToken = 1 << 2,

            [Description("loc-key")]
            NotificationMessage = 1 << 3,

            [Description("S")]
            ValidationSLC = 1 << 4,

            [Description("ServerId")]
            ServerId = 1 << 5,

            [Description("AlarmId")]
            AlarmId = 1 << 6,

            [Description("PX")]
            OptionalParamX = 1 << 7,

            [Description("PY")]
            OptionalParamY = 1 << 8,

            [Description("PZ")]
            OptionalParamZ = 1 << 9,

            [Description("DeviceName")]
            DeviceName = 1 << 10,

            [Description("Settings")]
            Settings = 1 << 11,

            /// <summary>
            /// The combinations use +, which matches a bitwise OR only because each term is a
            /// distinct single bit; for example, Mandatory = 1 + 1024 = 1025. All leaves out Cloud,
            /// DeviceToken, NotificationMessage, ValidationSLC, ServerId and AlarmId.
            /// AllRegisterToOnS includes Cloud, DeviceToken and ServerId but not DeviceName.
            /// </summary>
            Minimum = DeviceId,
            Mandatory = DeviceId + DeviceName,
            MandatoryOnS = DeviceId + Settings,
            All = DeviceId + OptionalParamX + OptionalParamY + OptionalParamZ +
                    DeviceName + Settings,
            AllRegisterToOnS = DeviceId + Cloud + DeviceToken + ServerId + OptionalParamX + OptionalParamY + OptionalParamZ + Settings
        }
    }
}
