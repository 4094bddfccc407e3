/*
 * Returns a new, empty site list for any login settings and user context.
 */
using System.Collections.Generic;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK.Config
{
	internal class SiteInfoDatahandler
	{
		internal static List<SiteInfo> GetSiteInfosForUser(LoginSettings loginSettings, UserContext userContext)
		{
			return new List<SiteInfo>();
		}
	}
}
