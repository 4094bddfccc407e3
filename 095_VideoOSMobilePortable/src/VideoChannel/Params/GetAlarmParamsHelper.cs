/*
 * Defines bit flags naming alarm query parameters, combined masks that bundle several flags under
 * one name, and an operator enum for comparing against a timestamp.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class GetAlarmParamsHelper
    {
        /// <summary>
        /// Each named parameter has its own bit, so flags can be ORed together. There is no
        /// explicit underlying type, so unlike OperatorType it is int-based.
        /// </summary>
        public enum ParamMask
        {
            Nothing = 0,
            [Description("Count")]
            Count = 0x1,
            [Description("Operator")]
            Operator = 0x2,
            [Description("Timestamp")]
            Timestamp = 0x4,
            [Description("AlarmId")]
            AlarmId = 0x8,
            [Description("MyAlarms")]
            MyAlarms = 0x10,
            [Description("StatesNE")]
            StatesNE = 0x20,
            [Description("PrioritiesNE")]
            PrioritiesNE = 0x40,

            // aliases
            None = Nothing,
            ByAlarmId = AlarmId,
            /// <summary>
            /// 0x4 | 0x2 | 0x1 gives 0x7.
            /// </summary>
            ByTimestamp = Timestamp | Operator | Count,
            ByStatesNE = StatesNE | Count,
            ByPrioritiesNE = PrioritiesNE | Count,
            /// <summary>
            /// All seven parameter bits combined give 0x7F (127).
            /// </summary>
            All = Count | Operator | Timestamp | AlarmId | MyAlarms | StatesNE | PrioritiesNE
        }

        /// <summary>
        /// Greater or less operatror for start with
        /// </summary>
        public enum OperatorType : uint
        {
            /// <summary>Include Timestamp</summary>
            [Description("GreaterThan")]
            GreaterThan,
            /// <summary>Exclude Timestamp</summary>
            [Description("LessThan")]
            LessThan
        }
    }
}
