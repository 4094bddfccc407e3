/*
 * Finds the Windows account the current process runs under and classifies it as one of four
 * identity types. Both public GetServiceAccountName overloads forward to a matching
 * FromCurrentIdentity, which tests Network Service, then Local Service, then Local System, and
 * treats any other account as a specific user. The three-argument form also returns the SID and
 * gives a translated account name. The two-argument form gives the SID string for well-known
 * accounts and the identity name otherwise.
 */
using System.DirectoryServices;  
using System.Security.Principal;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
	internal class IISHelper
	{
		public enum IdentityType
		{
			MD_APPPOOL_IDENTITY_TYPE_LOCALSYSTEM = 0,
			MD_APPPOOL_IDENTITY_TYPE_LOCALSERVICE = 1,
			MD_APPPOOL_IDENTITY_TYPE_NETWORKSERVICE = 2,
			MD_APPPOOL_IDENTITY_TYPE_SPECIFICUSER = 3
		}
		internal static void GetServiceAccountName(ref string accountName, ref IdentityType identityType)
		{
			FromCurrentIdentity(ref accountName, ref identityType);
		}

		internal static void GetServiceAccountName(ref string accountName, ref SecurityIdentifier accountSid, ref IdentityType identityType)
		{
			FromCurrentIdentity(ref accountName, ref accountSid, ref identityType);
		}

		private static void FromCurrentIdentity(ref string accountName, ref SecurityIdentifier accountSid, ref IdentityType identityType)
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();

			// WindowsIdentity.User is the process account's SID, and the first well-known SID it
			// matches decides the type.
			if (identity.User.IsWellKnown(WellKnownSidType.NetworkServiceSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_NETWORKSERVICE;
				// The domain SID argument is null because these well-known SIDs do not belong to a
				// domain.
				accountSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
				accountName = accountSid.Translate(typeof(NTAccount)).ToString(); // account name on English systems is (NT AUTHORITY\NETWORK SERVICE)
			}
			else if (identity.User.IsWellKnown(WellKnownSidType.LocalServiceSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSERVICE;
				accountSid = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
				accountName = accountSid.Translate(typeof(NTAccount)).ToString(); // account name on English systems is (NT AUTHORITY\LOCAL SERVICE)
			}
			else if (identity.User.IsWellKnown(WellKnownSidType.LocalSystemSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSYSTEM;
				accountSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
				accountName = accountSid.Translate(typeof(NTAccount)).ToString(); // account name on English systems is (NT AUTHORITY\SYSTEM)
			}
			else
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_SPECIFICUSER;
				accountSid = identity.User;
				// Translate throws IdentityNotMappedException when the SID cannot be resolved to
				// an account name.
				accountName = accountSid.Translate(typeof(NTAccount)).ToString();
			}
		}

		private static void FromCurrentIdentity(ref string accountName, ref IdentityType identityType)
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();

			if (identity.User.IsWellKnown(WellKnownSidType.NetworkServiceSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_NETWORKSERVICE;
				SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
				// Here accountName holds the SID string form (S-1-5-...), not the readable account
				// name that the other overload gives.
				accountName = sid.ToString();
			}
			else if (identity.User.IsWellKnown(WellKnownSidType.LocalServiceSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSERVICE;
				SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
				accountName = sid.ToString();
			}
			else if (identity.User.IsWellKnown(WellKnownSidType.LocalSystemSid))
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSYSTEM;
				SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
				accountName = sid.ToString();
			}
			else
			{
				identityType = IdentityType.MD_APPPOOL_IDENTITY_TYPE_SPECIFICUSER;
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				accountName = principal.Identity.Name;
			}
		}
	}
}
