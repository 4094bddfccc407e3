/*
 * Bit mask marking which parameters of an access control command are set, one bit per parameter in
 * bits 0 to 5, each with a Description naming it.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    public enum ExecuteAccessControlCommandParamMask
    {
		Nothing                                                       = 0,
		[Description("AccessControlSystemId")]                         AccessControlSystemId                      = 1 << 0,
		[Description("AccessControlOperationalInstanceId")]            AccessControlOperationalInstanceId         = 1 << 1,
		[Description("AccessControlCommandTypeId")]                    AccessControlCommandTypeId                 = 1 << 2,
		[Description("EventId")]                                       EventId                                    = 1 << 3,
		[Description("TriggerSourceObjectId")]                         TriggerSourceObjectId                      = 1 << 4,
		[Description("TriggerSourceKindId")]                           TriggerSourceKindId                        = 1 << 5,
    
        /// <summary>
        /// None is another name for Nothing, value 0.
        /// </summary>
        None                                                         = Nothing,
		/// <summary>
		/// RuleCommand sets bits 0 to 2, 1 + 2 + 4 = 7: system id, operational instance id and
		/// command type id.
		/// </summary>
		RuleCommand                                                  = AccessControlSystemId | AccessControlOperationalInstanceId | AccessControlCommandTypeId,
        /// <summary>
        /// SystemCommand sets bits 3 to 5, 8 + 16 + 32 = 56: event id, trigger source object id and
        /// trigger source kind id.
        /// </summary>
        SystemCommand                                                = EventId | TriggerSourceObjectId | TriggerSourceKindId,	
        /// <summary>
        /// All is 7 | 56 = 63, every defined bit.
        /// </summary>
        All                                                          = RuleCommand | SystemCommand
    }
}
