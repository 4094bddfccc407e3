using System;
using System.Collections;
using System.Security.Principal;
using VideoOS.Central.Shared.Config;

namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Serializable so the role can be sent between server and clients.
	/// </summary>
	[Serializable()]
	public class CentralRole
	{
		/// <summary>
		/// The string and Guid forms hold the same value and must be kept in step.
		/// </summary>
		public static string ADMINGUIDstring = "5d268d83-3d96-47db-9657-7f090e910448";
		public static Guid ADMINGUID = new Guid("5d268d83-3d96-47db-9657-7f090e910448");
		/// <summary>
		/// Well-known SID of the local Administrators group.
		/// </summary>
		public static string SID_Administrators = "S-1-5-32-544";

		public bool serverBasedAccess = false;
		protected bool tempRole = false;

		public Guid guid;
//Row in Role table:  Role
//Member keys in RoleMember table: MemberKey
		public Hashtable users = new Hashtable();
		/// <summary>
		/// Groups of users (containing users and groups), SID based Hashtable(string SID, string Name)
		/// </summary>
		public Hashtable usersTemp = new Hashtable();
//Functions-permissions in RoleFunction table: Function
		public Hashtable functions = new Hashtable();

//Info about which map or camera id that are authorized.
		public Hashtable itemInfoTable = new Hashtable();

//user and password to connect to the Image server:
//An exception is that an empty user password correspond to authentication 
//for an image server setup as a Windows user.
		public string imageServerUser = "";
		public string imageServerPassword = "";
		public string imageServerToken = "";
		private string rolename = "";

		public CentralRole(string id, string name)
		{
			// A null or empty id creates a fresh Guid. Only this constructor grants the "client"
			// function by default.
			if(id!=null && id.Length>0)	guid = new Guid(id);
			else	guid = Guid.NewGuid(); //no stored role in database, 
			functions.Add("client", "client");
			rolename = name;
		}
		public CentralRole(Guid id, string name)
		{
			guid = id;
			rolename = name;
		}
		public CentralRole(Guid id, string name, bool temp)
		{
			guid = id;
			rolename = name;
			tempRole = temp;
		}
		/// <summary>
		/// If you change the role after publication, you must synchronize using SyncRoot
		/// </summary>
		public object SyncRoot
		{
			// The role itself is the lock object, so outside code locking on the role uses the
			// same lock.
			get {return this;}
		}
		/// <summary>
		/// Set the role name
		/// </summary>
		/// <param name="name"></param>
		public void setName(string name)
		{
			rolename = name;
		}
		public string getRoleName()
		{return rolename;}
		public string[] getMembers()
		{
			// The snapshot of users is taken without the lock, so a concurrent add can make the
			// count and the keys differ.
			string[] members = new String[users.Count];
			int i = 0;
			foreach(string s in users.Keys)
				members[i++] = s;
			return members;
		}
		public bool isAllowedBySID(string SIDname, string function)
		{
			// Membership through either the persistent or the temporary list is enough.
			if(users[SIDname] == null && usersTemp[SIDname] == null)
				return false;
			// "superuser" grants every function, but only to members.
			if(functions["superuser"] != null)
				return true;

			if(functions[function] == null)	// No permission on camera/microphone/etc
				return false;
			return true;
		}
		/// <summary>
		/// Set a function enabled or disabled in the role
		/// Server propagate runtime changes to all clients
		/// </summary>
		/// <param name="function"></param>
		/// <param name="allowed"></param>
		public void setFunction(string function, bool allowed)
		{
			lock (this.SyncRoot)
			{
				if(allowed)
				{
					// The check prevents Hashtable.Add from throwing on a duplicate key.
					if(functions[function] == null)
						functions.Add(function, function);
				} 
				else 
				{
					functions.Remove(function);
				}

			}
		}
		/// <summary>
		/// Set a user name and password for the image server. 
		/// </summary>
		/// <param name="user">username</param>
		/// <param name="password">password</param>
		/// <remarks>The image server allows both http access without password and verification
		/// with Windows authentication when the username and password is used.
		/// See DCOM configuration for security setup for the image server. 
		/// An empty user password means that the global image server user/password is applied.
		/// An ImageServerTokenAuthentication login is sent in the case that the token is not null.
		/// </remarks>
		public void setImageServer(string user, string password)
		{
			imageServerUser = user;
			imageServerPassword = password;
		}
		/// <summary>
		/// Setting a user token for the image server. 
		/// </summary>
		/// <param name="token">Authentication token from StartSession</param>
		public void setImageServer(string token)
		{
			imageServerToken = token;
		}
		/// <summary>
		/// Remove item from authorized info
		/// </summary>
		/// <param name="id"></param>
		public void removeItem(string id)
		{
			itemInfoTable.Remove(id);
		}
		/// <summary>
		/// Add authorized item with additional info if required/available, e.g. Matrix protocol driver
		/// Supplying a NULL argument enables a permission without further specification.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="data"></param>
		public void addItem(string id, object data)
		{
			// The first entry wins. An entry with null data still counts as present, so
			// isItemAllowed reports it as allowed and a second add with it is skipped.
			if(itemInfoTable.ContainsKey(id))
				return;
			itemInfoTable.Add(id, data);
		}
		/// <summary>
		/// Authorize a map or a camera
		/// Map ids start in "map"...
		/// </summary>
		/// <param name="itemId"></param>
		/// <returns></returns>
		public bool isItemAllowed(string itemId)
		{
			if(functions["superuser"] != null)
				return true;

			// Any id starting with "map" is allowed without an entry; this check is
			// case-sensitive.
			if(itemId.StartsWith("map"))
				return true;

			if(!itemInfoTable.ContainsKey(itemId))
				return false;
			return true;
		}

		public void addUser(string id, object obj)
		{
			// The duplicate check runs outside the lock, so two concurrent adders can both pass
			// it, and the second Add throws.
			if(users[id] != null)
				return;// Already exists
			lock(this.SyncRoot)
			{
				users.Add(id, obj);
			}
		}
		public void removeUser(string id)
		{
			lock(this.SyncRoot)
			{
				users.Remove(id);
			}
		}
		/// <summary>
		/// Temporarily (non persistent) store user in identity list
		/// </summary>
		/// <param name="id"></param>
		/// <param name="obj"></param>
		public void addUserTemp(string id, object obj)
		{
			if(usersTemp[id] != null)
				return;// Already exists
			lock(this.SyncRoot)
			{
				usersTemp.Add(id, obj);
			}
		}
		/// <summary>
		/// Remove temporarily user from identity list
		/// </summary>
		/// <param name="id"></param>
		public void removeUserTemp(string id)
		{
			lock(this.SyncRoot)
			{
				if(usersTemp[id] != null)
					usersTemp.Remove(id);
			}
		}
		/// <summary>
		/// identifier sid is not stored persistent but windows name is stored, 
		/// which is necessary when person permissions removed after log out...
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public string getUserName(string id)
		{
			// The value stored for a SID is the user's name; the cast throws if another type was
			// stored.
			return (string)users[id];	//save name of user instead of sid...
		}
		public bool isUserMember(string id)
		{
			return users[id] != null || usersTemp[id] != null;
		}
		public void setUsers(Hashtable newUsers)
		{
			lock(this.SyncRoot)
			{
				// The table is replaced by reference, not copied, so later changes by the caller
				// show through.
				users = newUsers;
			}
		}
		public bool TempRole
		{ get { return tempRole; } }
	}

}
