using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Runtime.InteropServices;
using VideoOS.Shared.Security.DataSet;
using VideoOS.Shared.Internal;


namespace VideoOS.Shared.Security
{
	/// <summary>
	/// Keeps track of Groups and Users in the local Windows machine Active Directory.
	/// </summary>
	public class ActiveDirectory : MarshalByRefObjectLifeTime
	{
		private SecurityManager _manager;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActiveDirectory"/> class.
		/// </summary>
		/// <param name="manager">The manager for the Security assembly.</param>
		public ActiveDirectory(SecurityManager manager)
		{
			_manager = manager;
		}

		/// <summary>
		/// Syncronizes the Groups and Users in the local Active Directory with the Groups and Users in the Video Operation Suite DRARIVEL Security system.
		/// </summary>
		public void Syncronize()
		{
			// Everything is read from the directory before any change, so a failed import leaves
			// the existing users and groups untouched.
			SecurityManager activeDirectorySyncronization;

			try
			{
				activeDirectorySyncronization = ImportFromActiveDirectory(_manager.ActiveDirectorySyncronizationItems);
			}
			catch (Exception)
			{
				throw;
			}

			// Users are reconciled before groups, and both before membership is rebuilt, so every
			// group and user exists by the time membership is mapped.
			foreach (Principals videoOperationSuitePrincipal in new Principals[] { _manager.Users, _manager.Groups })
			{
				// Starts with every known SID; each one matched in the import is removed, and the
				// rest are deleted afterwards.
				List<string> videoOperationSuiteSIDList = new List<string>(); // Save current videoOperationSuite sid's for later delete. All sid's left in this list is to be deleted
				foreach (Principal videoOperationSuiteExistingPrincipal in videoOperationSuitePrincipal.Values)
				{
					videoOperationSuiteSIDList.Add(videoOperationSuiteExistingPrincipal.SID);
				}

				foreach (Principal activeDirectoryPrincipal in
					(videoOperationSuitePrincipal == _manager.Users ? activeDirectorySyncronization.Users.Values : activeDirectorySyncronization.Groups.Values))
				{
					// Compare groups or users by SID (Windows spesific security indentifiers)
					if (videoOperationSuitePrincipal.Contains(activeDirectoryPrincipal.SID))
					{
						// User found and is beeing syncronized
						Principal videoOperationSuitePrincipalFound = videoOperationSuitePrincipal[activeDirectoryPrincipal.SID];
						// Update details if not equal
						if (videoOperationSuitePrincipalFound.Name != activeDirectoryPrincipal.Name)
						{
							videoOperationSuitePrincipalFound.Name = activeDirectoryPrincipal.Name;
						}
						if (videoOperationSuitePrincipalFound.DomainUserName != activeDirectoryPrincipal.DomainUserName)
						{
							videoOperationSuitePrincipalFound.DomainUserName = activeDirectoryPrincipal.DomainUserName;
						}
						if (videoOperationSuitePrincipalFound.ActiveDirectoryPath != activeDirectoryPrincipal.ActiveDirectoryPath)
						{
							videoOperationSuitePrincipalFound.ActiveDirectoryPath = activeDirectoryPrincipal.ActiveDirectoryPath;
						}
						// Removal must happen here; a SID still in the list after this loop is
						// deleted below.
						videoOperationSuiteSIDList.Remove(activeDirectoryPrincipal.SID); // Exists in AD - DO NOT DELETE IT!
					}
					else
					{
						// Principal is new in AD - perform local user or group add to Video Operation Suite
						if (videoOperationSuitePrincipal is Users)
							((Users)videoOperationSuitePrincipal).Add(activeDirectoryPrincipal.SID, activeDirectoryPrincipal.Name, activeDirectoryPrincipal.DomainUserName, activeDirectoryPrincipal.ActiveDirectoryPath);

						if (videoOperationSuitePrincipal is Groups)
							((Groups)videoOperationSuitePrincipal).Add(activeDirectoryPrincipal.SID, activeDirectoryPrincipal.Name, activeDirectoryPrincipal.DomainUserName, activeDirectoryPrincipal.ActiveDirectoryPath);
					}
				}
				foreach (string sid in videoOperationSuiteSIDList)
				{
					// Not found in AD - perform local delete from Video Operation Suite
					if (videoOperationSuitePrincipal is Users)
						((Users)videoOperationSuitePrincipal).Remove(sid);
					if (videoOperationSuitePrincipal is Groups)
						((Groups)videoOperationSuitePrincipal).Remove(sid);
				}
			}
			// Membership is rebuilt from scratch, so members removed in the directory disappear
			// too. Every group here came from the import, so the SID lookup below finds it.
			foreach (Group videoOperationSuiteGroup in _manager.Groups.Values)
			{
				videoOperationSuiteGroup.Users.Clear();
				// Perform mapping of users in each group towards the Video Operation Suite system
				foreach (User videoOperationSuiteUser in activeDirectorySyncronization.Groups[videoOperationSuiteGroup.SID].Users.Values)
				{
					videoOperationSuiteGroup.Users.Add(videoOperationSuiteUser);
				}
			}
		}

		/// <summary>
		/// Read information from AD about groups and users
		/// </summary>
		/// <param name="items">An active directory synchronization items object.</param>
		/// <returns>The user security context.</returns>
		private SecurityManager ImportFromActiveDirectory(ActiveDirectorySyncronizationItems items)
		{
			SecurityManager securityManager = new SecurityManager(new SecurityDataset());

			foreach (ActiveDirectorySyncronizationItem item in items.Values)
			{
				// Each item names either a group, whose user members are imported, or a single
				// user.
				DirectoryEntry de = new DirectoryEntry(item.ActiveDirectoryPath);

				if (item.IsGroup)
				{
					Interop.ActiveDS.IADsGroup group = de.NativeObject as Interop.ActiveDS.IADsGroup;

					if (group != null)
					{
						string sid = GetSID((Array)group.Get("objectSID"));

						string name = group.Name + " (" + group.ADsPath.Replace("WinNT://", "") + ")"; // For group display 
						string domainUserName = group.ADsPath.Replace("WinNT://", "");
						Group groupMember;
						// A group listed twice keeps its first entry and only gains members.
						if (!securityManager.Groups.Contains(sid)) // Missing group sid = export group
						{
							groupMember = securityManager.Groups.Add(sid, name, domainUserName, group.ADsPath);
						}
						else
						{
							groupMember = securityManager.Groups[sid];
						}

						foreach (Interop.ActiveDS.IADs member in de.Invoke("Members", new object[0]) as Interop.ActiveDS.IADsMembers)
						{
							// Only members of class "user" are imported; nested groups and other
							// classes are skipped.
							switch (member.Class.ToLower(CultureInfo.InvariantCulture))
							{
								case "user":
									Interop.ActiveDS.IADsUser user = (Interop.ActiveDS.IADsUser)member;
									AddADUserCollection(securityManager, user, groupMember);
									break;
							}
						}
					}
				}
				else 
				{
					Interop.ActiveDS.IADsUser usr = (Interop.ActiveDS.IADsUser)de.NativeObject;
					AddADUserCollection(securityManager, usr, null);
				}			
			}
			return securityManager;
		}

		private void AddADUserCollection(SecurityManager manager, Interop.ActiveDS.IADsUser AdUser, Group group)
		{
			string name = AdUser.Name;
			// Reading FullName may throw for some accounts; the plain Name is then kept.
			try
			{
				if (AdUser.FullName.Length > 0)
					name = AdUser.FullName;
			}
			catch
			{ }
			string display = name + " (" + AdUser.ADsPath.Replace("WinNT://", "") + ")";// For user display

			string domainUserName = AdUser.ADsPath.Replace("WinNT://", "");

			// A path "DOMAIN/HOST/alice" has three parts and becomes "HOST/alice"; other shapes
			// are kept whole.
			if (domainUserName.Split('/').Length == 3)
			{
				// Only login name
				domainUserName = domainUserName.Split('/')[1] + "/" + domainUserName.Split('/')[2];
			}

			string sid = GetSID((Array)AdUser.Get("objectSID"));

			User user;
			// See if it's not there already
			if (!manager.Users.Contains(sid))
			{
				user = manager.Users.Add(sid, display, domainUserName, AdUser.ADsPath);
			}
			else
			{
				user = manager.Users[sid];
			}
			// A user in several groups is created once and then only linked to each group.
			if (group != null && !group.Users.Contains(user))
			{
				group.Users.Add(user);
			}
		}

		/// <summary>
		/// Converts a binary SID to its "S-1-..." text form, the key used for all principals.
		/// </summary>
		[DllImport("advapi32", CharSet = CharSet.Auto)]
		static private extern bool ConvertSidToStringSid(IntPtr pSID, [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

		private string GetSID(Array objSID)
		{
			string sidString = string.Empty;
			byte[] sidBytes = (byte[])objSID;

			// Native conversion needs the SID bytes in unmanaged memory; the buffer is freed after
			// the call.
			IntPtr pSID = Marshal.AllocHGlobal(sidBytes.Length);

			// Copy .NET object to unmanaged memory
			Marshal.Copy(sidBytes, 0, pSID, sidBytes.Length);

			ConvertSidToStringSid(pSID, ref sidString);

			// Free the allocated memory
			Marshal.FreeHGlobal(pSID);

			return sidString;
		}
	}
}
