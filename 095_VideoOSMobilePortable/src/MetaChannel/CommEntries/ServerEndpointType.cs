/*
 * Ways a server endpoint can be given: automatic URL, predefined URL, or EasyConnect, numbered 0
 * to 2.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
	public enum ServerEndpointType
	{
		[Description("AutomaticUrl")]
		AutomaticUrl = 0,
		[Description("PredefinedUrl")]
		PredefinedUrl = 1,
		[Description("EasyConnect")]
		EasyConnect = 2
	}
}
