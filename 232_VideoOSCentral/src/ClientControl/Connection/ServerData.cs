/*
 * Keeps the client's cache of server state and wraps the server calls that fill and change it. The
 * cache covers session infos, the item tree indexed by ID, the map hierarchy, roles, the security
 * dataset, plug-in types and items, time profiles and alarm configuration. Queued requests go
 * through the ServerCommandThread with this object as handler, and ResponseReceived stores each
 * answer and raises a matching event. Direct calls go through cmd with up to three attempts,
 * asking DataManager to reconnect after each failure and reporting ServerLost after the last. Most
 * of them do nothing while the serverSession flag, set by login and cleared by ServerDownHandler,
 * is false. Map and alarm images are cached as files in the images folder under the cache
 * directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using VideoOS.Central.PlugIn;
using VideoOS.Central.ServerAPI;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using VideoOS.Shared.ActiveDirectory;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Central.ClientControl.Connection
{	
	/// <summary>
	/// Handles the server data in the client.
	/// </summary>	
	public class ServerData: IServerResponseHandler
	{
		/// <summary>
		/// Checked after each saveAlarmImage: when the images folder holds more files than this,
		/// the single file with the oldest access time is deleted, so each save trims at most one
		/// file.
		/// </summary>
		private const int MAX_ALARM_IMAGES_ON_CLIENT=100;

		public delegate void serverTreeChangedDelegate ();

		public delegate void serverTreeStateChangedDelegate();

		/// <summary>
		/// Raised from ResponseReceived right after serverSessionInfos has been replaced.
		/// </summary>
		public event serverTreeStateChangedDelegate serverTreeStateChangedEvent;

		/// <summary>
		/// Raised from ResponseReceived after both item tables have been rebuilt and loading has
		/// been cleared.
		/// </summary>
		public event serverTreeChangedDelegate serverTreeChangedEvent;

		public delegate	void ConfigFoldersChangedDelegate();

		/// <summary>
		/// Raised only by the ConfigFolders setter; the add, rename and remove helpers change the
		/// object in place and do not raise it.
		/// </summary>
		public event ConfigFoldersChangedDelegate configFoldersChangedEvent;

		public delegate void MapTreeChangedDelegate();

		public event MapTreeChangedDelegate mapTreeChangedEvent;

		/// <summary>
		/// Raised with this instance as sender and null event args after activeRoles has been
		/// replaced under the SyncRoot lock.
		/// </summary>
		public event System.EventHandler ActiveRolesEvent;

		public event System.EventHandler SecurityDatasetEvent;

		public event System.EventHandler RoleListEvent;

		/// <summary>
		/// Queue used by the request methods; set in the constructor and flushed by
		/// ServerDownHandler.
		/// </summary>
		public ServerCommandThread serverCommandThread;
		/// <summary>
		/// Proxy used for all direct calls; assigned outside this class and set to null by
		/// ServerLost and ServerDownHandler.
		/// </summary>
		public VideoOS.Central.ServerAPI.ServerProxy cmd;
		/// <summary>
		/// Replaced as a whole by each session-info response; searched linearly by getSSI.
		/// </summary>
		public ArrayList serverSessionInfos = new ArrayList();
		/// <summary>
		/// Holds only items whose type is server, keyed by the item ID string.
		/// </summary>
		public Hashtable baseInfoServerTable = new Hashtable();
		/// <summary>
		/// Holds every item of the last server tree, keyed by the item ID string; read by the name
		/// lookups, isCamera, cameraEnabled and getBaseInfo.
		/// </summary>
		public Hashtable baseInfoObjectTable = new Hashtable();
		private bool				configAccess = false;
		/// <summary>
		/// Replaced by the map hierarchy response and read by listeners of mapTreeChangedEvent.
		/// </summary>
		public ArrayList mapHiarchy;
		/// <summary>
		/// True until the first server tree has been processed, and set back to true by
		/// ServerDownHandler.
		/// </summary>
		public bool loading = true;
		/// <summary>
		/// Searched by the destination name and guid lookups; nothing in this class fills it.
		/// </summary>
		public ArrayList videoDestinations = new ArrayList ();

		/// <summary>
		/// An list containing the configured timeprofiles.
		/// </summary>
		public ArrayList timeProfiles;

		/// <summary>
		/// Refreshed by getConfigAlarm and consulted by canDeleteTimeProfile, so that check
		/// reflects the last fetch only.
		/// </summary>
		public ArrayList configAlarmDetails = new ArrayList();

		private string demoModeString;

		/// <summary>
		/// Replaced by the constructor argument and joined to "images" by plain concatenation, so
		/// the directory must end with a separator: "c:\\" gives c:\images.
		/// </summary>
		string ROOT = "c:\\";

		public string				serverMachineName = "";

		public string				serverDomainName = "";

		/// <summary>
		/// Filled by login from the proxy, read by isAllowed, and cleared on server down.
		/// </summary>
		public string				SID;

		/// <summary>
		/// Its states table is seeded in the constructor, and requestSetLoadFilter sends this
		/// object to the server.
		/// </summary>
		public VideoOS.Central.Shared.Alarm.LoadFilter loadFilter = new VideoOS.Central.Shared.Alarm.LoadFilter();

		public VideoOS.Central.Shared.Command.GeneralSettings generalSettings;

		public ArrayList			roleList;

		/// <summary>
		/// Written under the SyncRoot lock when the active roles response arrives; null until then,
		/// which makes isAllowed return false.
		/// </summary>
		private List<VideoOS.Central.Shared.Command.CentralRole> activeRoles;

		private VideoOS.Central.Shared.Command.ConfigFolders configFolders;

		private LoginSettings loginSettings;

		/// <summary>
		/// Gates most server calls; set by login before its first fetch and cleared by
		/// ServerDownHandler.
		/// </summary>
		private bool serverSession;

		private SecurityManager securityManager;
		/// <summary>
		/// Lazily fetched list of string arrays; element 0 is compared with paths, element 1 is
		/// returned as a name and element 3 is compared with SIDs.
		/// </summary>
		private ArrayList userSelections;

		/// <summary>
		/// The instance itself is the lock object, so outside code that locks on this ServerData
		/// contends with ResponseReceived and saveAlarmImage.
		/// </summary>
		private object SyncRoot { get { return this; } }

		/// <summary>
		/// Always reports false.
		/// </summary>
		public bool MassUpdateInProgress { get { return false; } }

		/// <summary>
		/// Replaced by loadPluginInfo and emptied by ServerDownHandler; searched linearly by
		/// PlugInItemType.
		/// </summary>
		public ArrayList plugInTypes = new ArrayList();
		/// <summary>
		/// Keyed by Guid and holding every loaded plug-in item together with all of its
		/// descendants, flattened by addChildren.
		/// </summary>
		public Hashtable plugInItems = new Hashtable();

		/// <summary>
		/// Stores the cache directory and command thread, creates the images folder, registers this
		/// object as the shared instance, seeds the load filter and subscribes to server-down
		/// notifications.
		/// </summary>
		public ServerData(string cachedDir, ServerCommandThread serverCommandThread)
		{
			ROOT = cachedDir;
			this.serverCommandThread = serverCommandThread;
			if (!Directory.Exists(ROOT + "images"))
				Directory.CreateDirectory(ROOT + "images");
			generalSettings = new VideoOS.Central.Shared.Command.GeneralSettings();
			// Every construction replaces the static instance, and the methods below that read
			// serverData then act on the newest object.
			serverData = this;
			// The states table is filled only when it is still null.
			if (loadFilter.states == null)
			{
				loadFilter.states = new Hashtable();
				// Each state whose alarm management is not done and which the GUI reports as
				// available is added, keyed by the state with its display text as value.
				foreach (AlarmInfo.stateEnum state in Enum.GetValues(typeof(AlarmInfo.stateEnum)))
				{
					string text = VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.sharedGUIdata.GetStateText(state);
					if (!AlarmInfo.managementDone(state) && VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.sharedGUIdata.StateAvailable(state))
						loadFilter.states.Add(state, text);
				}
			}
			// Ties session teardown to the environment's server-down event, so ServerDownHandler
			// runs without any call from this class.
			VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.serverDownEvent += new VideoOS.Central.ClientControl.Shared.EnvContainer.ServerDownDelegate(ServerDownHandler);
		}
		
		/// <summary>
		/// Null until the first constructor call.
		/// </summary>
		private static ServerData serverData = null; // Singleton

		public static ServerData getInstance()
		{
			return serverData;
		}

		public LoginSettings LoginSettings
		{
			get
			{
				return loginSettings;
			}
			set
			{
				loginSettings = value;
			}
		}

		public string DemoModeString
		{
			set
			{
				demoModeString = value;
			}

			get
			{
				return this.demoModeString;
			}
		}

		public bool ConfigAccess
		{
			set{
				configAccess = value;
				if (ConfigAccessEvent != null)
					ConfigAccessEvent();
			}
			get{return this.configAccess;}
		}

		public delegate void ConfigAccessDelegate ();
		public event ConfigAccessDelegate ConfigAccessEvent;

		public SecurityManager SecurityManager { get { return securityManager; } set { securityManager = value; } }

		/// <summary>
		/// Fetched on first read. When the fetch yields null, the getter hands back a new empty
		/// list without caching it, so the next read tries the server again.
		/// </summary>
		public ArrayList UserSelection
		{
			get
			{
				if(userSelections == null)
					userSelections = getUserSelection();
				if(userSelections == null)
					return new ArrayList();
				return userSelections;
			}
			set
			{
				userSelections = value;
			}
		}

		/// <summary>
		/// Matches element 0 of each entry exactly; false when no selection could be fetched.
		/// </summary>
		public bool UserSelectionContainsPath(string path)
		{
			if(userSelections == null)
				userSelections = getUserSelection();
			if(userSelections != null)
			{
				foreach(string[] item in userSelections)
				{
					if(item[0] == path)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Indexes element 3 directly, so every entry must hold at least four strings.
		/// </summary>
		public bool UserSelectionContainsSID(string SID)
		{
			if(userSelections == null)
				userSelections = getUserSelection();
			if(userSelections != null)
			{
				foreach(string[] item in userSelections)
				{
					if(item[3] == SID) //if Windows user
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds a read-only, non-unique column of the given type; makeDSBoolcol below differs
		/// only in leaving the column editable.
		/// </summary>
		private System.Data.DataColumn makeDScol(string name, System.Type type)
		{
			System.Data.DataColumn column = new System.Data.DataColumn();
			column.DataType = type;
			column.ColumnName = name;
			column.ReadOnly = true;
			column.Unique = false;
			return column;
		}

		private System.Data.DataColumn makeDSBoolcol(string name, System.Type type)
		{
			System.Data.DataColumn column = new System.Data.DataColumn();
			column.DataType = type;
			column.ColumnName = name;
			column.ReadOnly = false;
			column.Unique = false;
			return column;
		}

		/// <summary>
		/// Looks the ID up in the item table and returns "N/A" when it is absent.
		/// </summary>
		public string getNameFromId(ItemID itemID)
		{
			BaseInfo baseInfo = (BaseInfo)baseInfoObjectTable[itemID.ID];
			if (baseInfo != null)
				return baseInfo.name;
			return "N/A";
		}

		public void FixAllCameraNames()
		{
		}

		/// <summary>
		/// Tries the item table first. For IDs longer than 13 characters whose character at index
		/// 12 is not '_', it parses the ID as a Guid and checks plug-in items, then session infos
		/// by server guid. Parse errors are swallowed. It returns null when nothing matches, unlike
		/// getNameFromId's "N/A".
		/// </summary>
		public string getItemNameFromId(string id)
		{
			BaseInfo baseInfo = (BaseInfo)baseInfoObjectTable[id];
			if (baseInfo != null)
				return baseInfo.name;
			if (id.Length > 13)
			{
				if (id[12] != '_')
				{
					try
					{
						Guid guid = new Guid(id);
						PlugInItem plugInItem = (PlugInItem)plugInItems[guid];
						if (plugInItem != null)
							return plugInItem.Name;
						ServerSessionInfo ssi = getSSI(guid);
						if (ssi != null)
							return ssi.engineName;
					}
					catch(Exception){}
				}
			}
			return null;
		}

		/// <summary>
		/// Server IDs are parsed as a Guid and resolved through the session infos, so a matching
		/// session info must exist. A null ID or any other item type yields Virtual.
		/// </summary>
		public VideoOS.Central.Shared.Command.ConfigHost.ServerType GetServerType(ItemID itemId)
		{
			if (itemId != null && itemId.TypeOfID == ItemType.server)
			{
				ServerSessionInfo ssi = getSSI(new Guid(itemId.ID));
				return ssi.Type;
			}
			return VideoOS.Central.Shared.Command.ConfigHost.ServerType.Virtual;
		}

		/// <summary>
		/// Linear search in which the first destination with an equal name wins; an empty string
		/// means no match.
		/// </summary>
		public string getDestinationGuidFromName(string name)
		{
			foreach (VideoDestinationDetail vdi in serverData.videoDestinations)
			{
				if (vdi.name == name)
				{
					return vdi.id.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Compares the destination's id as a string, so the guid must use the same format that
		/// ToString produces; an empty string means no match.
		/// </summary>
		public string getDestinationNameFromGuid(string guid)
		{
			foreach (VideoDestinationDetail vdi in serverData.videoDestinations)
			{
				if (vdi.id.ToString() == guid)
				{
					return vdi.name;
				}
			}
			return "";
		}

		/// <summary>
		/// Linear search; when guids repeat, the first matching session info is returned.
		/// </summary>
		public ServerSessionInfo getSSI(Guid guid)
		{
			foreach (ServerSessionInfo ssi in serverSessionInfos)
			{
				if (ssi.serverGuid == guid)
				{
					return ssi;
				}
			}
			return null;
		}

		/// <summary>
		/// A malformed guid string throws inside the try and yields null, as does a guid with no
		/// session info.
		/// </summary>
		public ServerSessionInfo getSSI(string guidString)
		{
			try
			{
				Guid guid = new Guid(guidString);
				foreach (ServerSessionInfo ssi in serverSessionInfos)
				{
					if (ssi.serverGuid ==  guid)
					{
						return ssi;
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Each request method queues an asynchronous request with this object as handler; its
		/// answer is processed later in ResponseReceived, not in the caller.
		/// </summary>
		public void requestNewSSI()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(34, null, "", 0, 34));
		}

		public void requestNewServerTree()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(35, null, "", 0, 35));
		}

		/// <summary>
		/// Sends the current loadFilter object itself, so changes made to it before the queue runs
		/// are included.
		/// </summary>
		public void requestSetLoadFilter()
		{
			serverCommandThread.ExecuteServerRequest(this, new ServerRequest(101, serverData.loadFilter, "", 0, 999));
		}

		/// <summary>
		/// Queues the given object for saving; the config folder helpers use it to persist the
		/// whole ConfigFolders object after each local change.
		/// </summary>
		public void requestSaveObject(object o)
		{
			serverCommandThread.ExecuteServerRequest(this, new ServerRequest(102, o, "", 0, 999));
		}

		public void requestNewMapTree()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(107,  null, "", 0, 105));
		}

		public void RequestActiveUserRoles()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(60, null, null, 0, 60));
		}

		public void RequestSecurityDataset()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(36, null, null, 0, 36));
		}

		public void RequestRoleList()
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(37, null, null, 0, 37));
		}

		/// <summary>
		/// Handle the response to a server command.
		/// </summary>
		/// <param name="serverRequest">The request containing the server command.</param>
		/// <param name="response">Response from the server.</param>
		public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
		{
			// Each known response code stores its payload and raises the event that belongs to it;
			// unknown codes are ignored.
			switch (response.response)
			{
				case 34:
					serverData.serverSessionInfos = (ArrayList)response.obj;
					if (serverTreeStateChangedEvent != null)
						serverTreeStateChangedEvent();
					break;
				case 35:
					ArrayList serverTreeNew = (ArrayList)response.obj;
					// Both tables are recreated before filling, so items missing from the new tree
					// disappear, and a null tree leaves both empty. A repeated item ID makes
					// Hashtable.Add throw and stops the rebuild.
					serverData.baseInfoServerTable = new Hashtable();
					serverData.baseInfoObjectTable = new Hashtable();
					if (serverTreeNew != null)
					{
						foreach (BaseInfo baseInfo in serverTreeNew)
						{
							if (baseInfo.itemID.TypeOfID == ItemType.server)
								serverData.baseInfoServerTable.Add(baseInfo.itemID.ID, baseInfo);
							serverData.baseInfoObjectTable.Add(baseInfo.itemID.ID, baseInfo);
							VideoOS.Central.Util.TimerCheck.Start("FixAllCameraNames");
							VideoOS.Central.Util.TimerCheck.End("FixAllCameraNames");
						}
					}
					// Cleared before the event fires, so handlers already see loading as false.
					loading = false;
					if (serverTreeChangedEvent != null)
						serverTreeChangedEvent();
					// Ask the server to remove events that the client is not mean to deal with.
					serverData.loadFilter.endTimeTick = long.MaxValue;
					serverData.loadFilter.loadAll = false;
					requestSetLoadFilter();
					break;
				case 105:
					serverData.mapHiarchy = (ArrayList) response.obj;
					if (mapTreeChangedEvent != null)
						mapTreeChangedEvent();
					break;
				case 60:
					// Only this assignment is guarded; the event below fires outside the lock.
					lock (SyncRoot)
					{
						activeRoles = (List<CentralRole>) response.obj;
					}
					if (ActiveRolesEvent != null)
						ActiveRolesEvent(this, null);
					break;
				case 36:
					// Each security dataset response creates a new SecurityManager, replacing the
					// one set through the property.
					securityManager = new SecurityManager((SecurityDataset)response.obj);
					if (SecurityDatasetEvent != null)
						SecurityDatasetEvent(this, null);
					break;
				case 37:
					roleList = (ArrayList)response.obj;
					if (RoleListEvent != null)
						RoleListEvent(this, null);
					break;
			}
		}

		/// <summary>
		/// Assigning a new ConfigFolders object notifies listeners; mutating the current one does
		/// not.
		/// </summary>
		public ConfigFolders ConfigFolders {
			get { return configFolders; }
			set {
				configFolders = value;
				if (configFoldersChangedEvent != null)
					configFoldersChangedEvent ();
			}
		}

		/// <summary>
		/// Changes the local folders first, then queues a save of the whole ConfigFolders object.
		/// </summary>
		public void ConfigFolderAdd(string nodeName, string path)
		{
			configFolders.AddFolder(nodeName, path);
			requestSaveObject(serverData.ConfigFolders);
		}

		/// <summary>
		/// The new name is placed beside oldPath at the same level: oldPath
		/// "CameraFolders.Building1.Lobby" with path "Hall" is checked as
		/// "CameraFolders.Building1.Hall". A path with no dot, or with its first dot at index 0, is
		/// used unchanged.
		/// </summary>
		public bool ConfigFolderExist(string NodeName, string oldPath, string path)
		{
			// This function check the folder in current hierarchy level only
			int i = oldPath.LastIndexOf('.');
			if (i > 0)
				path = oldPath.Substring(0, i+1) + path;
			return configFolders.FolderNodes(NodeName).Contains(path);
		}

		public void ConfigFolderRename(string nodeName, string oldPath, string path)
		{
			// If the path doesn't include '.' the new path is just written as the 
			// new path. If the path do include '.' then can't we use IndexOf because
			// there are folders where the same text will be found. Example:
			// CameraFolders.Building1.Building as replacepattern to 
			// CameraFolders.Building1.Building1 will return as result
			// CameraFoldersBuilding1.Building1.Building (note last part changed is Building)
			int i = oldPath.LastIndexOf('.');
			// For example, oldPath "CameraFolders.Building1.Building" renamed to "Lobby" becomes
			// "CameraFolders.Building1.Lobby", and only the part after the last dot is replaced.
			if (i > 0)
				path = oldPath.Substring(0, i+1) + path;
			configFolders.RenameFolder(nodeName, oldPath, path);
			requestSaveObject(serverData.ConfigFolders);
		}

		public void ConfigFolderRemove(string nodeName, string path)
		{
			configFolders.RemoveFolder(nodeName, path);
			requestSaveObject(serverData.ConfigFolders);
		}

		/// <summary>
		/// Leaves timeProfiles null when there is no session or the fetch fails;
		/// duplicateTimeProfileName treats that as no duplicates.
		/// </summary>
		public void loadTimeProfiles()
		{
			timeProfiles = getAllObjects(typeof(VideoOS.Central.Shared.Command.TimeProfile), "");
		}

		/// <summary>
		/// The profile with the given id is skipped, so saving a profile under its own current name
		/// is not a duplicate.
		/// </summary>
		public bool duplicateTimeProfileName(string name, Guid id)
		{
			if (timeProfiles == null)
			{
				return false;
			}

			foreach (VideoOS.Central.Shared.Command.TimeProfile timeProfile in timeProfiles)
			{
				if (timeProfile.Id != id && timeProfile.Name == name)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Uses the alarm list from the last getConfigAlarm call; an empty or unfetched list allows
		/// deletion.
		/// </summary>
		public bool canDeleteTimeProfile(Guid id)
		{
			if (configAlarmDetails != null)
			{
				foreach (ConfigAlarmDetail configAlarmDetail in configAlarmDetails)
				{
					if (configAlarmDetail.timeProfileId == id)
						return false;
				}
			}

			return true;
		}

		public System.Collections.ArrayList getConfigAlarmTime()
		{
			return timeProfiles;
		}

		/// <summary>
		/// Iterates timeProfiles directly, so loadTimeProfiles must have filled it first or the
		/// loop throws on null.
		/// </summary>
		public VideoOS.Central.Shared.Command.TimeProfile getConfigAlarmTime(Guid Id)
		{
			foreach (VideoOS.Central.Shared.Command.TimeProfile timeprofile in this.timeProfiles)
			{
				if (timeprofile.Id == Id)
				{
					return timeprofile;
				}
			}
			return null;
		}

		/// <summary>
		/// Fetches a fresh selection instead of using the cached one. An entry whose element 3
		/// equals the SID returns element 1. Otherwise an "N-" prefix is stripped ("N-guest" gives
		/// "guest"), and any other SID is returned unchanged.
		/// </summary>
		public string getNameFromSID(string userSID)
		{
			ArrayList userSelections = getUserSelection();
			if(userSelections != null)
			{
				foreach(string[] arr in userSelections)
				{
					if(arr.Length > 3 && arr[3] == userSID)
						return arr[1];
				}
			}
			if(userSID.StartsWith("N-"))
			{
				return userSID.Substring(2);
			}
			return userSID;
		}

		public void login()
		{
			// Must come first, because getObject returns null while the session flag is false.
			serverSession = true;
			string serverName = (string)this.getObject(2, typeof(string));
			// Splits on '.' and '/': "HOST.DOMAIN" gives machine HOST and domain DOMAIN, while
			// "HOST" alone is used for both. A null server name makes Split throw.
			string [] sArray = serverName.Split(new char[] { '.', '/'});
			if(sArray.Length > 0)
				serverMachineName = sArray[0];
			if(sArray.Length > 1)
				serverDomainName = sArray[1];
			else
				serverDomainName = sArray[0];
			// Replaced by the fetched settings, which are null when the fetch fails after three
			// attempts.
			generalSettings = (VideoOS.Central.Shared.Command.GeneralSettings)getObject(0, typeof(VideoOS.Central.Shared.Command.GeneralSettings));
			SID = cmd.getMySID();
		}
		
		/// <summary>
		/// Logs out when a proxy is present, ignoring errors, then flushes queued requests and
		/// clears the identity, role list and item tables so a later login starts over with loading
		/// set to true.
		/// </summary>
		public void ServerDownHandler()
		{
			if (cmd != null)
			{
				try
				{
					cmd.userLogout();
				}
				catch(Exception) {}
				cmd = null;
			}

			serverSession = false;
			serverCommandThread.Flush();
			VideoOS.Central.Util.TimerCheck.TraceWrite();
			SID = null;
			roleList = null;
			serverMachineName = "";
			serverDomainName = "";
			baseInfoServerTable = new Hashtable();
			baseInfoObjectTable = new Hashtable();
			plugInTypes = new ArrayList();
			loading = true;
		}

		/// <summary>
		/// Worked retry trace: retry starts at 3 and the test decrements it, so the body runs with
		/// 2, 1 and 0 left, giving three attempts. After each failure a reconnect is requested, and
		/// only the third failure, with retry at 0, reports ServerLost and returns null.
		/// </summary>
		public object getObject(string id, System.Type type)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					object obj = cmd.getObject(type, id);
					return obj;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					// The reconnect is requested after every failure, including the last one,
					// before ServerLost is raised.
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
			return null;
		}
		
		/// <summary>
		/// Integer-key overload with the same three-attempt loop; login uses it for the server name
		/// and the general settings.
		/// </summary>
		public object getObject(int id, System.Type type)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getObject(type, id);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
			return null;
		}
		
		/// <summary>
		/// Leaves the loop on the first success. After three failures ServerLost is raised, and the
		/// caller gets no result to tell success from failure.
		/// </summary>
		public void saveObject(string id, System.Type type, object obj)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.saveObject(type, id, obj);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}
		
		public void deleteObject(System.Type type, string id)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteObject(type, id, "");
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}
		
		/// <summary>
		/// Two-key delete; the single-key overload above passes an empty second key.
		/// </summary>
		public void deleteObject(System.Type type, string id1, string id2)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteObject(type, id1, id2);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}
		
		public void deleteHost(Guid serverId)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteHost(serverId);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}
		
		/// <summary>
		/// Deletes a map through the string type with "MAP" as first key and the map id as second.
		/// </summary>
		public void deleteMap(string id)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteObject(typeof(string), "MAP", id);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		/// <summary>
		/// Saved with an empty id, so the server identifies the position from the object itself.
		/// </summary>
		public void createmapObjectPosition(VideoOS.Central.Shared.Command.MapObjectPosition mop)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.saveObject(typeof(VideoOS.Central.Shared.Command.MapObjectPosition), "", mop);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		/// <summary>
		/// Returns the server's list directly; null with no session or after three failures.
		/// </summary>
		public ArrayList getMapChilds(string id)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getMapChilds(id);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
			return null;
		}

		/// <summary>
		/// After the third failure ServerLost is raised and the loop ends, so the method returns
		/// null.
		/// </summary>
		public VideoOS.Central.Shared.Command.MapInfo getMap(string id)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return (VideoOS.Central.Shared.Command.MapInfo)cmd.getObject(typeof(VideoOS.Central.Shared.Command.MapInfo), id);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public ArrayList getCameraList(string id)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getCameraList(id);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public void updateMap(string name, string parent, string id, System.Drawing.Color color, string background)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.updateMap(name, parent, id, color, background);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		public ArrayList getAllObjects(System.Type type, string id)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					ArrayList list = cmd.getAllObjects(type, id);
					return list;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		/// <summary>
		/// Has a single catch, so every exception type takes the same reconnect and retry path.
		/// </summary>
		public string getDisplayName()
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getDisplayName();
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
			return null;
		}

		public void addSetMsgFilter(string msg, bool check)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.setMsgFilter(msg, check);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		public void newAlarmEntry(long id, string description, VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum newState, string newOwner, string author, int priority)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.newAlarmEntry(id, description, newState, newOwner, author, priority);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		/// <summary>
		/// Delegated to the command thread and not gated by the session flag.
		/// </summary>
		public void alarmUnlock(long id)
		{
			serverCommandThread.AlarmUnlock(id);
		}

		/// <summary>
		/// Also refreshes configAlarmDetails; when all attempts fail, the previous list is kept and
		/// null is returned.
		/// </summary>
		public ArrayList getConfigAlarm()
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					configAlarmDetails = cmd.getAllObjects(typeof(ConfigAlarmDetail), "");
					return configAlarmDetails;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
					{
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
						return null;
					}
				}
			return null;
		}

		public VideoOS.Central.Shared.Command.ConfigAlarmDetail getConfigAlarmDetail(int id)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return (VideoOS.Central.Shared.Command.ConfigAlarmDetail)cmd.getObject(typeof(VideoOS.Central.Shared.Command.ConfigAlarmDetail), id);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public void deleteAlarm(string id)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteObject(typeof(VideoOS.Central.Shared.Command.ConfigAlarmDetail), id, "");
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		public void deletemapObjectPosition(string mapId, string cameraId)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.deleteObject(typeof(VideoOS.Central.Shared.Command.MapObjectPosition), mapId, cameraId);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		public ArrayList getHosts()
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					ArrayList list = cmd.getAllObjects(typeof(ConfigHost), "");
					return list;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		/// <summary>
		/// Calls the command thread held by EnvContainer rather than the proxy, with the same
		/// three-attempt handling.
		/// </summary>
		public void detectSlaves(Guid guid)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.serverCommandThread.detectSlaves(guid);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		public ArrayList getCameraListForHost(Guid guid)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					ArrayList list = cmd.getCameraListForHost(guid);
					return list;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public ArrayList getAllowedUserList(string Id, bool groupsToo)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getAllowedUserList(Id, groupsToo);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public ArrayList getAllowedUserList(Hashtable Ids, bool groupsToo)
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getAllowedUserList(Ids, groupsToo);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		/// <summary>
		/// Makes one attempt only. Failures are swallowed with no reconnect or ServerLost, and null
		/// is returned. When the call throws, the timer's End is skipped.
		/// </summary>
		public ArrayList checkImageServerConfig(object obj)
		{
			if (!serverSession)
				return null;
			int retry = 1;
			while (retry-- > 0)
				try
				{
					VideoOS.Central.Util.TimerCheck.Start("checkImageServerConfig");
					ArrayList imageServerList = cmd.checkImageServerConfig(obj);
					VideoOS.Central.Util.TimerCheck.End("checkImageServerConfig");
					return imageServerList;
				}
				catch(System.Net.Sockets.SocketException)
				{
				}
				catch(Exception)
				{
				}
			return null;
		}


		public ArrayList getImages()
		{
			if (!serverSession)
				return null;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getAllObjects(typeof(string), "IMAGES");
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		/// <summary>
		/// Calls the proxy without checking the session flag; a null proxy throws and takes the
		/// same retry path.
		/// </summary>
		public ArrayList getUserSelection()
		{
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.getUserSelection();
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return null;
		}

		public void updateUserSelection(ArrayList userChoice)
		{
			if (!serverSession)
				return;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					cmd.updateUserSelection(userChoice);
					break;
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
		}

		/// <summary>
		/// Any single active role can grant. A role counts when itemId is null or the role allows
		/// the item. "view" is then always granted, as are functions allowed for this SID, any role
		/// holding "superuser", or a role listing the function. "config" is checked as "superuser".
		/// </summary>
		public bool isAllowed(string function, string itemId)
		{
			if (!serverSession)
				return false;
			if(function == "config")
				function = "superuser";
			if (activeRoles != null)
			{
				foreach (CentralRole centralRole in activeRoles)
				{
					if (itemId == null || centralRole.isItemAllowed(itemId))
					{
						if(function == "view" || centralRole.isAllowedBySID(SID, function))
							return true;
						else if(centralRole.functions["superuser"] != null)
							return true;
						else if (centralRole.functions[function] != null)
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True only for items in the last server tree whose type is camera.
		/// </summary>
		public bool isCamera(string itemId)
		{
			BaseInfo baseInfo = (BaseInfo)baseInfoObjectTable[itemId];
			if (baseInfo != null && baseInfo.itemID.TypeOfID == ItemType.camera)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Also requires the item not to be marked for deletion.
		/// </summary>
		public bool cameraEnabled(ItemID itemID)
		{
			BaseInfo baseInfo = (BaseInfo)baseInfoObjectTable[itemID.ID];
			if (baseInfo != null && baseInfo.itemID.TypeOfID == ItemType.camera && !baseInfo.toDelete)
				return true;
			return false;
		}

		/// <summary>
		/// Returns the proxy's guid; Guid.Empty means no session or three failed attempts.
		/// </summary>
		public Guid roleModify(Guid id, string func, string parm)
		{
			if (!serverSession)
				return Guid.Empty;
			int retry = 3;
			while (retry-- > 0)
				try
				{
					return cmd.roleModify(id, func, parm, null);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
				catch(Exception e)
				{
					VideoOS.Central.ClientControl.Manager.DataManager.Instance.TryToReConnectToServer();
					if (retry == 0)
						ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
				}
			return Guid.Empty;
		}

		/// <summary>
		/// Leaves plugInTypes null when the fetch fails; the lookups below handle null by returning
		/// null.
		/// </summary>
		public void loadPluginInfo()
		{
			plugInTypes = getAllObjects(typeof(string), "PLUGINTYPES");
		}

		public PlugInItemTypeDefinition PlugInItemType(Guid type)
		{
			if (plugInTypes != null)
			{
				foreach (PlugInItemTypeDefinition plugInItemType in plugInTypes)
				{
					if (plugInItemType.Type == type)
						return plugInItemType;
				}
			}
			return null;
		}

		/// <summary>
		/// An unparsable string leaves guid as Guid.Empty, which matches only a type definition
		/// whose Type is empty.
		/// </summary>
		internal PlugInItemTypeDefinition PlugInItemType(string typeStr)
		{
			Guid guid = Guid.Empty;
			try
			{
				guid = new Guid(typeStr);
			}
			catch(Exception){}
			if (plugInTypes != null)
			{
				foreach (PlugInItemTypeDefinition plugInItemType in plugInTypes)
				{
					if (plugInItemType.Type == guid)
						return plugInItemType;
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the table from scratch and flattens every child level into it. A guid that
		/// repeats anywhere makes Hashtable.Add throw. The update event fires even when the fetch
		/// returned null.
		/// </summary>
		public void loadPluginItems()
		{
			ArrayList plugInItemList = getAllObjects(typeof(string), "PLUGINITEMS");
			plugInItems = new Hashtable();
			if (plugInItemList != null)
				foreach (PlugInItem plugInItem in plugInItemList)
				{
					plugInItems.Add(plugInItem.Guid, plugInItem);
					addChildren(plugInItem.Children);
				}
			PluginItemsUpdated();
		}

		/// <summary>
		/// Depth-first recursion over each item's Children values; null or empty tables end the
		/// descent.
		/// </summary>
		private void addChildren(Hashtable children)
		{
			if(children != null && children.Count > 0)
			{
				foreach (PlugInItem child in children.Values)
				{
					plugInItems.Add(child.Guid, child);
					addChildren(child.Children);
				}
			}
		}

		public PlugInItem getPlugInItem(Guid id)
		{
			return (PlugInItem)plugInItems[id];
		}

		/// <summary>
		/// A malformed guid string is swallowed and yields null.
		/// </summary>
		public PlugInItem getPlugInItem(string idstr)
		{
			try
			{
				Guid id = new Guid(idstr);
				return getPlugInItem(id);
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Sends one error entry stamped with the current UTC time and "Client" as source; failures
		/// are ignored and nothing is retried.
		/// </summary>
		public void Log(string msg)
		{
			if (!serverSession)
				return;
			try
			{
				cmd.Log(new SimpleLogEntry(SimpleLogEntry.LogContent.Error, msg, DateTime.Now.ToUniversalTime(), "Client"));
			}
			catch(System.Net.Sockets.SocketException)
			{
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// A cached file is reused when exactly one file matches id and its UTC write ticks are at
		/// least backgroundFileDate, so that date must be in UTC ticks. Otherwise the old file is
		/// deleted and refetched. With no session the result is "". A socket error gives "" and any
		/// other error gives null, both after ServerLost.
		/// </summary>
		public string getImage(string id, long backgroundFileDate)
		{
			try
			{
				// Check if image already exists
				DirectoryInfo dicr = new DirectoryInfo(ROOT + "images\\");
				// GetFiles treats id as a search pattern, so wildcard characters can match several
				// files and fail the single-file check.
				FileInfo[] info = dicr.GetFiles(id);
				if (info.Length == 1)
					if (info[0].LastWriteTimeUtc.Ticks >= backgroundFileDate)
						return ROOT + "images\\" + id;
				try {
					File.Delete(ROOT + "images\\" + id);
				}
				catch(Exception) {}

				if (!serverSession)
					return "";

				FileStream stream = File.Create(ROOT + "images\\" + id);
				BinaryWriter writer = new BinaryWriter(stream);
				// getObject already retries three times and returns null on failure, which leaves
				// an empty file in the cache.
				byte[] bytes = (byte[])getObject(id, typeof(byte));
				if(bytes != null)
					writer.Write(bytes);
				writer.Close();
				stream.Close();
				return ROOT + "images\\" + id;
			}
			catch(System.Net.Sockets.SocketException e)
			{
				ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), e);
			}
			catch(Exception ex)
			{
				ServerLost(new System.Diagnostics.StackFrame(true).GetMethod(), ex);
				return null;
			}
			return "";
		}

		/// <summary>
		/// Looks only for "alarm&lt;alarmId&gt;.jpg" (alarmId 42 gives alarm42.jpg) and returns its
		/// path when it exists and is larger than 10 bytes; otherwise, with no session, or on any
		/// error, it returns null.
		/// </summary>
		public string getCachedAlarmImage(Guid guid, string cameraId, long tick, long alarmId)
		{
			if (!serverSession)
				return null;
			string id = "alarm" + alarmId.ToString() + ".jpg";
			try
			{
				// Check if image already exists
				DirectoryInfo dicr = new DirectoryInfo(ROOT + "images\\");
				FileInfo[] info = dicr.GetFiles(id);
				if (info.Length == 1 && info[0].Length > 10)
					return ROOT + "images\\" + id;

				return null;
			}
			catch(Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The whole check, write and trim sequence runs under the SyncRoot lock. Write errors are
		/// swallowed, and the path is returned even when the file was not written.
		/// </summary>
		public string saveAlarmImage(long alarmId, byte[] bytes)
		{
			string id = "alarm" + alarmId.ToString() + ".jpg";
			lock (SyncRoot)
			{
				// Check if image already exists
				DirectoryInfo dicr = new DirectoryInfo(ROOT + "images\\");
				FileInfo[] info = dicr.GetFiles(id);
				// Only files larger than 10 bytes are deleted first; smaller ones are truncated by
				// File.Create below.
				if (info.Length == 1 && info[0].Length > 10)
				{
					try
					{
						File.Delete(ROOT + "images\\" + id);
					}
					catch(Exception) {}
				}
				try
				{
					FileStream stream = File.Create(ROOT + "images\\" + id);
					BinaryWriter writer = new BinaryWriter(stream);
					if(bytes != null)
						writer.Write(bytes);
					writer.Close();
					stream.Close();

					// cleanup old alarm images
					FileInfo[] list = dicr.GetFiles();
					// Counts every file in the images folder, map backgrounds from getImage
					// included, so those can also be trimmed. With 101 files, the one with the
					// earliest LastAccessTime before now is deleted, bringing the count back to
					// 100.
					if (list.GetLength(0) > MAX_ALARM_IMAGES_ON_CLIENT)
					{
						DateTime oldest = DateTime.Now;
						int oldestIndex = -1;
						for(int i=0; i<list.GetLength(0);i++)
						{
							if (list[i].LastAccessTime < oldest)
							{
								oldest = list[i].LastAccessTime;
								oldestIndex = i;
							}
						}
						if (oldestIndex >= 0)
						{
							list[oldestIndex].Delete();
						}
					}
				}
				catch(Exception) {}
			}
			return ROOT + "images\\" + id;
		}

		/// <summary>
		/// Returns null when the ID is not in the last server tree.
		/// </summary>
		public VideoOS.Central.Shared.Command.BaseInfo getBaseInfo(ItemID itemID)
		{
			VideoOS.Central.Shared.Command.BaseInfo baseInfo = (VideoOS.Central.Shared.Command.BaseInfo)baseInfoObjectTable[itemID.ID];
			return baseInfo;
		}

		public delegate void pushAlarmPreviewDelegate (AlarmInfo ai);

		public event pushAlarmPreviewDelegate pushAlarmPreviewEvent;

		/// <summary>
		/// This and the raisers below only forward their arguments to subscribers and do nothing
		/// when none are attached.
		/// </summary>
		public void pushAlarmPreview(VideoOS.Central.Shared.Alarm.AlarmInfo ai)
		{
			if (pushAlarmPreviewEvent != null)
				pushAlarmPreviewEvent(ai);
		}

		public delegate void AlarmListChangedDelegate ();

		public event AlarmListChangedDelegate alarmListChangedEvent;

		public void AlarmListChanged ()
		{
			if (alarmListChangedEvent != null)
				alarmListChangedEvent();
		}

		public delegate void PluginItemsUpdatedDelegate ();

		public event PluginItemsUpdatedDelegate PluginItemsUpdatedEvent;

		public void PluginItemsUpdated()
		{
			if (PluginItemsUpdatedEvent != null)
				PluginItemsUpdatedEvent();
		}

		public delegate void NewAlarmDataSetDelegate();

		public event NewAlarmDataSetDelegate NewAlarmDataSetEvent;

		public void NewAlarmDataSet()
		{
			if (NewAlarmDataSetEvent != null)
				NewAlarmDataSetEvent();
		}

		public delegate void ScrollToAlarmDelegate(long Id);

		public event ScrollToAlarmDelegate ScrollToAlarmEvent;

		public void ScrollToAlarm(long Id)
		{
			if (ScrollToAlarmEvent != null)
				ScrollToAlarmEvent(Id);
		}

		public delegate void ServerLostDelegate (System.Reflection.MethodBase method, Exception ex);

		public event ServerLostDelegate serverLostEvent;

		/// <summary>
		/// Drops the proxy reference before notifying listeners. The method argument is taken from
		/// a StackFrame built in the failing method, so listeners see which call lost the server.
		/// </summary>
		public void ServerLost(System.Reflection.MethodBase method, Exception e)
		{
			cmd = null;
			if (serverLostEvent != null)
				serverLostEvent(method, e);
		}

		/// <summary>
		/// Case-sensitive mapping in which "host" maps to server; any other string, including null,
		/// gives unknown.
		/// </summary>
		public VideoOS.Central.Shared.Info.ItemType getItemType(string strType)
		{
			switch (strType)
			{
				case "map":
					return ItemType.map;
				case "host":
					return ItemType.server;
				case "camera":
					return ItemType.camera;
				case "input":
					return ItemType.input;
				default:
					break;
			}
			return ItemType.unknown;
		}
	}
}
