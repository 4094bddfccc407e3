/*
 * Brings the locally stored users and groups in line with Windows directory entries read through
 * ADSI WinNT paths. Syncronize first calls ImportFromActiveDirectory, which builds a separate
 * SecurityManager over an empty SecurityDataset and fills it from every configured synchronization
 * item. Syncronize then merges that result into the manager given to the constructor: matching
 * SIDs are updated, new ones added, missing ones removed, and each group's member list is rebuilt.
 * The _importIncomplete flag is set during the import and read during the merge.
 */
using System;
using System.DirectoryServices;
using System.Collections;
using System.Runtime.InteropServices;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class ActiveDirectory: MarshalByRefObjectLifeTime
	{
		private SecurityManager _manager;
		/// <summary>
		/// Set by ImportFromActiveDirectory when any entry throws, and read by Syncronize right
		/// after that call, so it reflects the latest import.
		/// </summary>
		private bool _importIncomplete;

		/// <summary>
		/// Native conversions between the binary and string forms of a SID, used by GetSID and
		/// GetByteSID.
		/// </summary>
		[DllImport("advapi32", CharSet=CharSet.Auto)]
		static extern bool ConvertSidToStringSid(IntPtr pSID,
			[In,Out,MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

		[DllImport("advapi32", CharSet=CharSet.Auto)]
		static extern bool ConvertStringSidToSid(String pStringSid, ref IntPtr pSID);

		public ActiveDirectory(SecurityManager manager)
		{
			_manager = manager;
		}

		public void Syncronize()
		{
			// An entry that fails to import is skipped; then nothing is disabled and the stored
			// group memberships are kept as they are.
			SecurityManager manager = ImportFromActiveDirectory(_manager.ActiveDirectorySyncronizationItems);
			// Users and groups go through the same steps; the type tests pick the imported list to
			// compare against and the typed Add or Remove to call.
			foreach (Principals itemList in new Principals[] {_manager.Users,_manager.Groups})
			{
				Principals adList;
				if (itemList is Users)
				{
					adList =  manager.Users;
				}
				else if (itemList is Groups)
				{
					adList = manager.Groups;
				}
				else
				{
					continue;
				}

				// Works as a set of local SIDs: each SID found in the import is taken out in step
				// 2, so whatever remains has no matching directory entry.
				Hashtable toRemove = new Hashtable();

				// Step 1: Add all items that exist in the local list
				foreach (Principal item in itemList.Values)
				{
					toRemove.Add(item.SID,null);
				}
				
				// Step 2: update or add items in the local list that exist in Active Directory
				foreach (Principal adItem in adList.Values)
				{
					if (itemList.Contains(adItem.SID))
					{
						Principal existingItem = itemList[adItem.SID];
						if (existingItem.Name!=adItem.Name)
						{
							existingItem.Name = adItem.Name;
						}
						if (existingItem.DomainUserName!=adItem.DomainUserName)
						{
							existingItem.DomainUserName = adItem.DomainUserName;
						}
						if (existingItem.ActiveDirectoryPath!=adItem.ActiveDirectoryPath)
						{
							existingItem.ActiveDirectoryPath = adItem.ActiveDirectoryPath;
						}
						toRemove.Remove(adItem.SID);
					}
					else
					{
						// Users.Add and Groups.Add first look for an existing row with this SID,
						// so a principal disabled by an earlier removal is re-enabled rather than
						// added twice.
						if (itemList is Users)
						{
							((Users)itemList).Add(adItem.SID,adItem.Name,adItem.DomainUserName,adItem.ActiveDirectoryPath);
						}
						if (itemList is Groups)
						{
							((Groups)itemList).Add(adItem.SID,adItem.Name,adItem.DomainUserName,adItem.ActiveDirectoryPath);
						}
					}
				}

				// Step 3: Do the deletion
				if (!_importIncomplete)
				foreach (string SID in toRemove.Keys)
				{
					if (itemList is Users)
					{
						((Users)itemList).Remove(SID);
					}
					if (itemList is Groups)
					{
						((Groups)itemList).Remove(SID);
					}
				}
			}

			// Step 4: update group memberships
			if (!_importIncomplete)
			foreach (Group group in _manager.Groups.Values)
			{
				// Members are replaced wholesale by those the import found for the group with the
				// same SID; step 2 has already added every imported group locally.
				group.Users.Clear();
				foreach (User user in manager.Groups[group.SID].Users.Values)
				{
					group.Users.Add(user);
				}
			}
		}


		/// <summary>
		/// Returns a standalone SecurityManager that holds only what the directory reported, so the
		/// merge can compare it with the live data.
		/// </summary>
		private SecurityManager ImportFromActiveDirectory(ActiveDirectorySyncronizationItems items)
		{
			SecurityManager authorizationManager = new SecurityManager(new SecurityDataset());
			_importIncomplete = false;
			foreach (ActiveDirectorySyncronizationItem item in items.Values)
			{
				DirectoryEntry de = new DirectoryEntry(item.ActiveDirectoryPath);
				try 
				{
					
                    // A group entry adds itself plus its direct members of class user, and any
                    // other member class, nested groups included, is skipped; any other entry is
                    // read as a single user.
                    if (item.IsGroup)
                    {
                        Interop.ActiveDS.IADsGroup grp = de.NativeObject as Interop.ActiveDS.IADsGroup;
                        if (grp != null)
                        {
						    string sid = GetSID((byte[])grp.Get("objectSID"));
						    string groupName = grp.Name+" ("+grp.ADsPath.Replace("WinNT://","")+")";
						    string groupPath = grp.ADsPath.Replace("WinNT://","");

                            Group group;
                            if (!authorizationManager.Groups.Contains(sid))
                            {
                                group = authorizationManager.Groups.Add(sid,groupName,groupPath,grp.ADsPath);
                            }
                            else
                            {
                                group = authorizationManager.Groups[sid];
                            }
                            Interop.ActiveDS.IADsMembers members = de.Invoke("Members",new object[0]) as Interop.ActiveDS.IADsMembers;
						    foreach (Interop.ActiveDS.IADs member in members)
						    {
							    switch (member.Class.ToLower())
							    {
								    case "user":
									    Interop.ActiveDS.IADsUser user= (Interop.ActiveDS.IADsUser)member;
									    this.AddADUserCollection(authorizationManager, user, group);
									    break;
							    }
						    }
                        }
                    }
					else
					{
                        // The cast throws if the entry is not a user, which marks the import
                        // incomplete.
                        Interop.ActiveDS.IADsUser user= (Interop.ActiveDS.IADsUser)de.NativeObject;
						AddADUserCollection(authorizationManager, user, null);
					}
				}
				catch (Exception ex)
				{
					ex = ex;
					// A failure only skips this item and flags the import.
					_importIncomplete = true;
					// Skip bad entries (internal entries)
				}
			}
			return authorizationManager;
		}

        /// <summary>
        /// Adds the user to the import's user list once per SID and links it to group when one is
        /// given, so a user reached through several groups or items is shared.
        /// </summary>
        private void AddADUserCollection(SecurityManager manager, Interop.ActiveDS.IADsUser AdUser, Group group)
        {
            string userName = AdUser.Name;
            // FullName wins over the account name when it is not empty; reading it may throw, and
            // then the account name stays.
            try
            {
                if (AdUser.FullName.Length > 0)
                {
                    userName = AdUser.FullName;
                }
            }
            catch (Exception ex)
            {
                ex = ex;
                // ignore exception, this is possible
            }


            string UserName = userName + " (" + AdUser.ADsPath.Replace("WinNT://", "") + ")";
            string ADsPath = AdUser.ADsPath.Replace("WinNT://", "");
            if (ADsPath.Split('/').Length == 3)
            {
                ADsPath = ADsPath.Split('/')[1] + "/" + ADsPath.Split('/')[2];
            }

            string SID = GetSID((byte[])AdUser.Get("objectSID"));
            User aduser;
            if (!manager.Users.Contains(SID))
            {
                aduser = manager.Users.Add(SID, UserName, ADsPath, AdUser.ADsPath);
            }
            else
            {
                aduser = manager.Users[SID];
            }
            
            // The Contains check stops the same member from being added twice when a group appears
            // in several items.
            if (group != null && !group.Users.Contains(aduser))
            {
                group.Users.Add(aduser);
            }
        }

		/// <summary>
		/// Copies the SID bytes into unmanaged memory for the native conversion and frees that
		/// memory before returning the string.
		/// </summary>
		public static string GetSID(byte[] objSID)
		{			
			string strSID="";
			IntPtr pSID=Marshal.AllocHGlobal(objSID.Length);
			Marshal.Copy(objSID,0, pSID, objSID.Length);			
			ConvertSidToStringSid(pSID, ref strSID);
			Marshal.FreeHGlobal(pSID);					
			return strSID;
		}

		/// <summary>
		/// Converts a string SID back to bytes and copies a fixed 28 bytes from the native result.
		/// </summary>
		public static byte[] GetByteSID(string strSID)
		{
			byte[] bytSID = new byte[28];
			IntPtr pSID = Marshal.AllocHGlobal(100);  
			ConvertStringSidToSid(strSID, ref pSID);   
			Marshal.Copy(pSID, bytSID, 0, 28);           
			Marshal.FreeHGlobal(pSID);     
			return bytSID;
		}
	}
}
