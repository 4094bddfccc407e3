/*
 * Defines two unsigned enums: a bit-flag mask naming which activation parameters are set, and a
 * trigger kind, with Description attributes holding names as text.
 */
using System.ServiceModel;
using System.ComponentModel;

namespace VideoOS.Mobile.VideoChannel
{
    public class ActivateParamsHelper
    {
        public enum ParamMask : uint
        {
            Nothing = 0x0,
            [Description("ObjectId")]
            ObjectId = 0x01,
            [Description("TriggerType")]
            TriggerType = 0x02,
            /// <summary>
            /// Equals ObjectId | TriggerType, since 0x01 | 0x02 is 0x3.
            /// </summary>
            All= 0x3
        };

        public enum TriggerType: uint
        {
            [Description("TriggerOutput")]
            TriggerOutput = 0x0,
            [Description("TriggerEvent")]
            TriggerEvent = 0x01,
        };
    }
}
