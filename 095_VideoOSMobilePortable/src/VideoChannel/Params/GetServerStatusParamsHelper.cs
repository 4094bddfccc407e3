using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	/// <summary>
	/// Helper for GetServerStatusParams
	/// </summary>
	public class GetServerStatusParamsHelper
    {
        /// <summary>
        /// States of params
        /// </summary>
        public enum ParamMask : uint
		{
			/// <summary>
			/// Bit values must stay distinct powers of two because they are combined into one mask.
			/// </summary>
			Nothing = 0,
			/// <summary>Do we want server accessibility to be checked - is VideoOS.Mobile.Server running</summary>
			[Description("ServerAccessibility")]
			ServerAccessibility = 1,

			/// <summary>The id of the user to check login for</summary>
			[Description("UserId")]
			UserId = 2,

			/// <summary>
			/// All must be updated when a new bit is added, or callers checking All miss it.
			/// </summary>
			All = (ServerAccessibility | UserId),
		}
	}
}
