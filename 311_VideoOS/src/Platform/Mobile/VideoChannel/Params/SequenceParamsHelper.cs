/*
 * Defines the sequence kinds and the bit flags that mark which sequence request parameters were
 * supplied, including named groups for the mandatory and the optional before and after fields.
 */
using VideoOS.Platform.Mobile.Common;

namespace VideoOS.Platform.Mobile.VideoChannel.Params
{
    public class SequenceParamsHelper
    {
        public enum SequenceType
        {
            Unknown = 0,
            [Description("Motion")] Motion = 1,
            [Description("Recording")] Recording = 2,
            [Description("RecordingWithTrigger")] RecordingWithTrigger = 3,
        }

        public enum ParamMask : uint
        {
            Nothing = 0x00,
            SeqType = 0x01,
            Time = 0x02,

            BeforeTime = 0x04,
            BeforeCount = 0x08,
            AfterTime = 0x10,
            AfterCount = 0x20,

            CameraId = 0x40,

            /// <summary>
            /// SeqType, Time and CameraId combine to 0x43; RequestPosible adds BeforeAll 0x0C and
            /// AfterAll 0x30 for 0x7F, which All repeats.
            /// </summary>
            RequestMandatory = SeqType | Time | CameraId,
            BeforeAll = BeforeTime | BeforeCount,
            AfterAll = AfterTime | AfterCount,
            RequestPosible = RequestMandatory | BeforeAll | AfterAll,

            All = RequestPosible,
        }
    }
}
