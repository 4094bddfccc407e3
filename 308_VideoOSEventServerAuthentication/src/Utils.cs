/*
 * Checks whether a SID string is the well-known Network Service SID, and builds or reads back
 * internal SIDs by adding or removing a "B-" prefix.
 */
using System;
using System.Security.Principal;

namespace VideoOS.EventServer.Authentication
{
	static public class Utils
	{
		static SecurityIdentifier networkServiceSID = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);

		static public Guid NetworkServiceID = new Guid("C12CD59B-D0AE-4C06-9783-2178D33C3150");

		static public bool IsNetworkService(String sid)
		{
			SecurityIdentifier sidToVerify = new SecurityIdentifier(sid);
			if(sidToVerify != null && sidToVerify.Equals(networkServiceSID))
				return true;

			return false;
		}
	}

	public static class InternalSID
	{
		static public string CreateInternalSID(String userName)
		{
			return "B-" + userName;
		}

		static public string GetUserNameFromInternalSID(String sid)
		{
			// Drops the two prefix characters CreateInternalSID adds, so "B-operator" gives
			// "operator".
			return sid.Substring(2);
		}
	}
}
