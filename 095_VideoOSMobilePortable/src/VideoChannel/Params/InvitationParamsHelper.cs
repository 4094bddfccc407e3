using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	/// <summary>
	/// Enums, Constans, Masks etc
	/// </summary>
	public class InvitationParamsHelper
    {
        /// <summary>
        /// States of params
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// Value 2 is not used; bits 1, 4, 8, 16, 32 and 64 remain distinct.
            /// </summary>
            Nothing = 0,

            /// <summary>This is the SLC of the system the mobile client wants to connect to.</summary>
            [Description("Slc")]
            Slc = 1,
            
            /// <summary>
            /// This is the ServerId - an alternative to including the Slc
		    /// Can only be used to generate invitation links.
            /// </summary>
			[Description("ServerId")]
			ServerId = 4,

			/// <summary>This parameter contains an invitation recepient email, or list of emails. </summary>
			[Description("Emails")]
			Emails = 8,

			/// <summary>The ios store app link used in Smart banners and invitation emails.</summary>
			[Description("StoreLink")]
			StoreLink = 16,

			/// <summary>The android store app link used in Smart banners and invitation emails.</summary>
			[Description("AppLink")]
			AppLink = 32,

			/// <summary>The specific culture is required for when we are interested in the exact culture to be translated to respond with.</summary>
			[Description("SpecificCulture")]
			SpecificCulture = 64,

	        /// <summary>
	        /// Requests built internally need only Emails.
	        /// </summary>
	        InvitationParamsInternalMandatory = 0 |
                Emails,
			/// <summary>
			/// Slc and ServerId are both mandatory here, although ServerId is described as an
			/// alternative to Slc.
			/// </summary>
			InvitationParamsMandatory = 0 |
		        Slc |
		        ServerId |
                Emails |
                StoreLink |
                AppLink,
            InvitationParamsInternalPossible = InvitationParamsInternalMandatory |
                SpecificCulture,
	        /// <summary>
	        /// StoreLink and AppLink are already in InvitationParamsMandatory, so the only new bit
	        /// this adds is SpecificCulture.
	        /// </summary>
	        InvitationParamsPossible = InvitationParamsMandatory |
                StoreLink | AppLink | SpecificCulture,
			All = (Slc | ServerId | Emails | StoreLink | AppLink | SpecificCulture),
		}
	}
}
