/*
 * Gathers the users reachable through roles on the master server and publishes them as identities.
 * Update calls GetUsersOnMaster, which walks each role under the system-defined role top folder
 * and recurses through role children. Each user item becomes an Identity via UserToIdentity.
 * FilterUsers then reduces the set, and the result or any exception is sent through
 * FireUpdatedEvent.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate
{
    using Configuration = VideoOS.Platform.Configuration;
    public class DRARIVELOwnerUpdateManager : OwnerUpdateManager
    {
        public DRARIVELOwnerUpdateManager()
        {
        }

		static private List<Identity> GetAllUsers()
		{
			HashSet<Identity> users = GetUsersOnMaster();
			return FilterUsers(users);
		}

		/// <summary>
		/// Keys on SID, so the first identity seen for each SID wins. Identities without a SID or
		/// account name, account names ending in "$", and the one listed SID are dropped.
		/// </summary>
		static private List<Identity> FilterUsers(HashSet<Identity> users)
		{
			Dictionary<string, Identity> all = new Dictionary<string, Identity>();
			foreach (Identity user in users)
			{
				if (user != null)
				{
					if (user.Sid != null && user.AccountName != null && !all.ContainsKey(user.Sid))
					{
						//ignore computers
						if (!user.AccountName.ToLower().EndsWith("$"))
						{
							if (!user.Sid.Equals("S-1-5-20"))
							{
								all.Add(user.Sid, user);
							}
						}
					}
				}
			}
			return new List<Identity>(all.Values);
		}

		/// <summary>
		/// Role items are recursed into, user items that are not folders become identities, and any
		/// other kind is ignored.
		/// </summary>
		private static void GetUsers(Item role, HashSet<Identity> identities)
		{
			if (role.FQID.Kind == Kind.Role)
			{
				List<Item> children = role.GetChildren();
				if (children != null)
				{
					foreach (Item child in children)
					{
						GetUsers(child, identities);
					}
				}
			}
			else if (role.FQID.FolderType == FolderType.No && role.FQID.Kind == Kind.User)
			{
				Identity i = UserToIdentity(role);
				if (i != null)
				{
					identities.Add(i);
				}
			}
		}

		protected static HashSet<Identity> GetUsersOnMaster()
		{
			HashSet<Identity> identities = new HashSet<Identity>();
			//all roles on master is in role top folder
			try
			{
				Item roleTopFolder = Configuration.Instance.GetItem(new FQID(Configuration.Instance.ServerFQID.ServerId, FolderType.SystemDefined, Kind.Role));
				if (roleTopFolder != null)
				{
					// Maybe (not loaded yet) counts as having children, so GetChildren is called to load them.
					if (roleTopFolder.HasChildren == HasChildren.Yes || roleTopFolder.HasChildren == HasChildren.Maybe)
					{
						List<Item> roles = roleTopFolder.GetChildren();
						if (roles != null)
						{
							foreach (Item role in roles)
							{
								GetUsers(role, identities);
							}
						}
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			return identities;
		}

		static private Identity UserToIdentity(Item user)
		{
			Identity identity = new Identity();

			//sid
			identity.Sid = user.Properties["SID"];
			string name = user.Properties["DomainAccountName"];
			if (!string.IsNullOrEmpty(name))
			{
				string[] tmp = name.Split(new char[] { '\\' });
				if (tmp.Length > 1)
				{
					identity.Domain = tmp[0];
					identity.AccountName = tmp[1];
				}
				else
				{
					identity.Domain = "";
					identity.AccountName = tmp.Length > 0 ? tmp[0] : "";
				}
			}
			identity.DisplayName = user.Name;
			identity.Deleted = false;

			//type
			string type = user.Properties["Type"];
			// The Type property maps to the identity type. "Role" becomes BasicUser, and
			// unrecognized or missing values become UnknownIdentityType.
			switch (type)
			{
				case "WindowsGroup":
					identity.Type = IdentityType.WindowsGroup;
					break;

				case "WindowsUser":
					identity.Type = IdentityType.WindowsUser;
					break;

				case "Role":
					identity.Type = IdentityType.BasicUser;
					break;

				default:
					identity.Type = IdentityType.UnknownIdentityType;
					break;
			}
			return identity;
		}

		public override void Close()
		{
		}

		/// <summary>
		/// The items argument is not used. Any failure, including one during enumeration, is
		/// reported as an event carrying only the exception.
		/// </summary>
		public override void Update(Item[] items)
		{
			try
			{
				List<Identity> users = GetAllUsers();
				FireUpdatedEvent(users, null);
			}
			catch (System.Exception x)
			{
				// Firing without users, with error argument.
				FireUpdatedEvent(null, x);
			}
		}

	}
}
