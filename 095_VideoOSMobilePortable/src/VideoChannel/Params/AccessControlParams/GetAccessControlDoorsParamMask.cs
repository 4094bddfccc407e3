/*
 * Bit mask marking which door query parameters are set: a door id in bit 0 and four exclusion
 * lists in bits 1 to 4, each with a Description.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    public enum GetAccessControlDoorsParamMask
    {
	    Nothing                                                       = 0,
		[Description("AccessControlDoorId")]                           AccessControlDoorId                        = 1 << 0,
        [Description("ExcludedAccessControlSystemIds")]                ExcludedAccessControlSystemIds             = 1 << 1,
        [Description("ExcludedAccessControlDoorIds")]                  ExcludedAccessControlDoorIds               = 1 << 2,
        [Description("ExcludedAccessControlDoorCategoryIds")]          ExcludedAccessControlDoorCategoryIds       = 1 << 3,
        [Description("ExcludedAccessControlDoorTypeIds")]              ExcludedAccessControlDoorTypeIds           = 1 << 4,
		
        /// <summary>
        /// None is another name for Nothing, value 0.
        /// </summary>
        None                                                         = Nothing,
        /// <summary>
        /// All combines bits 0 to 4: 1 + 2 + 4 + 8 + 16 = 31.
        /// </summary>
        All = AccessControlDoorId | ExcludedAccessControlSystemIds | ExcludedAccessControlDoorIds | ExcludedAccessControlDoorCategoryIds | ExcludedAccessControlDoorTypeIds
    }
}
