/*
 * Defines the bit flags and sequence kinds for sequence requests; each single flag has its own
 * bit, and the named combinations OR those bits together.
 */
namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class SequenceParamsHelper
    {
        public enum ParamMask : uint
        {
            Nothing = 0x0,
            SeqType = 0x1,
            Time = 0x2,
            BeforeTime = 0x4,
            BeforeCount = 0x8,
            AfterTime = 0x10,
            AfterCount = 0x20,
            ItemId = 0x40,
            ForceSequencesFromExport = 0x80,
            InvestigationId = 0x100,
            ItemKind = 0x200,
            MinTimeBetweenSequences = 0x400,
            /// <summary>
            /// RequestMandatory works out to 0x43 (SeqType, Time and ItemId); RequestPosible is
            /// 0x7F, which adds the before and after flags.
            /// </summary>
            RequestMandatory = SeqType | Time | ItemId,
            BeforeAll = BeforeCount | BeforeTime,
            AfterAll = AfterCount | AfterTime,
            RequestPosible = SeqType | Time | BeforeAll | AfterAll | ItemId,
            /// <summary>
            /// 0x7FF sets all eleven single bits, from 0x1 through 0x400.
            /// </summary>
            All = 0x7FF

        }


        public enum SequenceType
        {
            /// <summary>
            /// Unknown has no Description attribute, unlike the other values.
            /// </summary>
            Unknown = 0,
            [VideoOS.Mobile.Portable.Common.Description("Motion")]
            Motion = 1,
            [VideoOS.Mobile.Portable.Common.Description("Recording")]
            Recording = 2,
            [VideoOS.Mobile.Portable.Common.Description("RecordingWithTrigger")]
            RecordingWithTrigger = 3,

        }

    }
}
