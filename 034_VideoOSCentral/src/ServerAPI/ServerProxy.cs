/*
 * Connects a client-side API object to the server's command service and stamps each call with the
 * caller's session. On construction ServerProxy obtains a remoting proxy for ICommand on the
 * loopback TCP port. Authenticate then logs the current thread's user in with a newly generated
 * session id. Every IExtCommand method forwards to ICommand, adding that SessionId where the
 * interface takes one. The SID from login marks the proxy as logged in until userLogout, Dispose
 * or the finalizer sends a logout.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Globalization;
using System.Threading;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using System.Drawing;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ServerAPI
{
	#region Logical Call Context 

	/// <summary>
	/// This class is a helper class for remote connections to the server. Allow runtime calls
	/// to for the nesessary properties, to be used further in remote requests.
	/// </summary>
	[Serializable]
	public class LogicalCallContextData: ILogicalThreadAffinative
	{
		/// <summary>
		/// Both fields are set once in the constructor. Together with [Serializable] and
		/// ILogicalThreadAffinative, this lets an instance placed in the CallContext be copied
		/// along with remote calls.
		/// </summary>
		private IPrincipal _principal;
		private Guid _sessionId;

		/// <summary>
		/// Read only property for the current remote caller.
		/// </summary>
		public IPrincipal Principal
		{
			get {return _principal;}
		}

		/// <summary>
		/// Read only property, set to a guid. This is usefull when performing actions remotes to the
		/// Server that should be identified on the server side. The session identification allows the
		/// properties to be available through the entire action.
		/// </summary>
		public Guid SessionId
		{
			get	{return _sessionId;}
		}

		/// <summary>
		/// Constructor for the helper class performing actions on the Server using remote objects.
		/// </summary>
		/// <param name="p">Principal returned in a Thread.CurrentPrincipal calls by object initialization.</param>
		public LogicalCallContextData(IPrincipal p)
		{
			_principal = p;
			// A new Guid per instance, so every Authenticate call starts a new server session id.
			_sessionId = Guid.NewGuid();
		}
	}

	#endregion

	#region Central Server Proxy

	/// <summary>
	/// Server Proxy objects is used to handle and perform remote object allocation and
	/// on the active server, that is running. 
	/// </summary>
	public class ServerProxy: MarshalByRefObjectLifeTime, IExtCommand, IDisposable
	{
		/// <summary>
		/// Empty until Authenticate stores what userLogin returned; set to null after a failed
		/// login or a logout. Dispose and the finalizer send a logout only while it is non-null.
		/// </summary>
		private string SID = "";
		/// <summary>
		/// Transparent remoting proxy created in Connect. Every public method forwards through it.
		/// </summary>
		private ICommand command;
		/// <summary>
		/// Read by Connect when an instance is constructed, so changing it only affects proxies
		/// created afterwards.
		/// </summary>
		public static int TcpRemotingPort = 1249;
		/// <summary>
		/// Guid.Empty until Authenticate copies the id generated by LogicalCallContextData. It is
		/// the key the server ties to the login and is sent with every call that takes one.
		/// </summary>
		private Guid	SessionId;

		/// <summary>
		/// Constructor allocate a remote object on the remoting port with the method get Object. 
		/// </summary>
		public ServerProxy()
		{	
			// Throws if the service proxy cannot be created, so a constructed ServerProxy always
			// has a non-null command, though it is not yet logged in.
			Connect();
		}

		/// <summary>
		/// Destructor performing logouts and receive socket cleanups.
		/// </summary>
		~ServerProxy()
		{
			// Runs on the finalizer thread at an unpredictable time, when the channel may already
			// be gone. The empty catch keeps a failing remote call from escaping, since an
			// unhandled exception on the finalizer thread ends the process.
			if (command != null && SID != null)
			{
				try
				{
					command.userLogout(SessionId);
					SID = null;
				}
				catch (Exception)
				{
					// For unknown reasons, the socket for the network connection
					// is forcably closed by remote host.
				}
			}
		}

		/// <summary>
		/// All from a client authenticated object implements a logout method, cleaning up
		/// all authentication resources.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Explicit implementation, so callers must cast to IDisposable or use a using block to
			// reach it.
			if (command != null && SID != null)
			{
				// If the log or logout call throws, SID keeps its value and the finalizer will
				// attempt the logout again.
				try 
				{
					// Sends a fixed marker string to the server log before the session is ended.
					command.Log("From API - ServerProxy-2");
					command.userLogout(SessionId);
					// Clearing the SID makes the finalizer skip its own logout later.
					SID = null;
				}
				catch (Exception)
				{
				    // For unknown reasons, the socket for the network connection
				    // is forcably closed by remote host.
				}
			}
		}

		#region ServerProxy private functions managing Authentication and Server connection.

		/// <summary>
		/// Log in the current used as a requestor toward the server, this will allow
		/// to communicate through tokens defined through the login and like other
		/// boundaries to the server or a protected resource.
		/// </summary>
		/// <param name="ApplicationID">Plugin identificator as received from the plugin registration server.</param>
		public void Authenticate(string ApplicationID)
		{						
			// The name comes from Thread.CurrentPrincipal, while the admin check below uses the
			// current Windows token, so the two can describe different accounts when the thread
			// principal has been replaced.
			GenericIdentity gi = new GenericIdentity(Thread.CurrentPrincipal.Identity.Name);

			try 
			{
			    // The login principal carries only the user name and one fixed role string; the
			    // caller's own roles are not passed on.
			    GenericPrincipal p = new GenericPrincipal(gi, new string[] {"IIS"});
				// Generates the session id this proxy will send with every later call.
				LogicalCallContextData ld = new LogicalCallContextData(p);				
				SessionId = ld.SessionId;

				WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
				// True when the current Windows account is in the built-in Administrators group;
				// the server receives it as a separate flag.
				bool isLocalAdmin = wp.IsInRole(WindowsBuiltInRole.Administrator);
				// Any failure here, including the first network contact with the server, leaves
				// SID null and is handled by the check below.
				SID = command.userLogin(ld.Principal, ld.SessionId, isLocalAdmin);
			}
			catch (Exception)
			{
				// Exception handled on next part of code. As the connection the server is failed.
				SID = null;
			}

			// A null SID means the login failed. The exception built inside the try is caught at
			// once, so the caller always receives a plain Exception whose message includes the
			// user name.
			if (SID == null)
			{
				try
				{
					throw new SecurityException("SECURITYUSERNOTREGISTEREDONSYSTEM", gi.Name, Guid.Empty);				
				}
				catch (Exception)
				{
					throw new Exception("User not registred on system:" + gi.Name);
				}
			}
		}

		/// <summary>
		/// Generic call for connecting the client to a central server.
		/// </summary>
		private void Connect()
		{
			// Using the invariant culture always, we override cultures to fix
			// issue with unknown cultures on network until CLR 2.0 where we can
			// actualy set the culture on the remote connection.
			
			CultureInfo ci = CultureInfo.InvariantCulture;
			// The URL always targets the loopback host on TcpRemotingPort with object name
			// Command, so the command service must run on the same machine.
			string monConnStr = String.Format(ci, "tcp://127.0.0.1:{0}/Command", TcpRemotingPort);

			try 
			{
				RemotingConfiguration.RegisterWellKnownServiceType(
					typeof(ICommand), // Type of service
					"Command", // URI of service
					WellKnownObjectMode.Singleton); // Behaviour of service
				// Activator.GetObject only builds a proxy from the URL and does not contact the
				// server. An unreachable service is noticed on the first call, which is userLogin
				// inside Authenticate.
				command = (ICommand)Activator.GetObject(typeof(ICommand), monConnStr);
			}
			catch
			{
				// Leaves the field null and rethrows, so the constructor fails and no
				// half-connected instance is returned.
				command = null;
				throw;
			}
		}

		#endregion

		#region Proxy methods threane calling to calls one the ICommand interface

		/// <summary>
		/// WorkProxy method performing network request and receiving results back.
		/// </summary>
		/// <param name="serverRequest">Packing a request in the ServerRequest class to perform
		/// the request.</param>
		/// <returns>Returns a ServerResponse object. As described on the ServerResponse object
		/// definitions.</returns>
		public ServerResponse execute(ServerRequest serverRequest)
		{
			command.getCameraList("root", SessionId);
			return command.execute(serverRequest, SessionId);
		}

		/// <summary>
		/// Connect a request to the getDisplayName method on the connected server.
		/// </summary>
		/// <returns></returns>
		public string getDisplayName()
		{
			// Like the other forwarding methods, this sends SessionId, which is still Guid.Empty
			// if Authenticate has not run.
			return command.getDisplayName(SessionId);
		}

		/// <summary>
		/// getObject method for fetching generic object trees from the main repository tables
		/// located in the Servers configuration database.
		/// </summary>
		/// <param name="type">The type of the requested object.</param>
		/// <param name="id">The basic identity of the requested object. Typical a project 
		/// database guid.</param>
		/// <returns>Returns an ICollection holding the supported inner relations of the given
		/// object defined.</returns>
		public object getObject(Type type, string id)
		{
			return command.getObject(type, id, SessionId);
		}

		/// <summary>
		/// getObject method for fetching generic object trees from the main repository tables
		/// located in the Servers configuration database.
		/// </summary>
		/// <param name="type">The type of the requested object.</param>
		/// <param name="id">The basic identity of the requested object. Typical a project 
		/// database key.</param>
		/// <returns>Returns an ICollection holding the supported inner relations of the given
		/// object defined.</returns>
		public object getObject(Type type, int id)
		{
			return command.getObject(type, id, SessionId);
		}

		/// <summary>
		/// Set the inhibited flag of a message filter on the server.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="check"></param>
		public void setMsgFilter(string msg, bool check)
		{
			command.setMsgFilter(msg, check, SessionId);			
		}

		/// <summary>
		/// Get all objects of a specific type. GetObject on its behalf, will get all members
		/// joined to a specific object definition.
		/// </summary>
		/// <param name="type">Type to be fetched</param>
		/// <returns>ArrayList containing all objects of the requested type.</returns>
		public ArrayList getAllObjects(Type type, string id)
		{
			return command.getAllObjects(type, id, SessionId);
		}

		/// <summary>
		/// Simple method to save as new existing default type or update cameras
		/// Id 1 = users, 3 = cameras
		/// </summary>
		/// <param name="type"></param>
		/// <param name="obj"></param>
		public void saveObject(Type type, string id, object obj)
		{
			command.saveObject(type, id, obj, SessionId);
		}

		/// <summary>
		/// Delete an object in the configuration.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="id"></param>
		/// <param name="id2"></param>
		/// <returns></returns>
		public bool deleteObject(Type type, string id, string id2)
		{
			return command.deleteObject(type, id, id2, SessionId);
		}

		/// <summary>
		/// Delete the host (probably an ImageServer with a specific guid).
		/// </summary>
		/// <param name="guid"></param>
		public void deleteHost(Guid guid)
		{
			command.deleteHost(guid, SessionId);
		}

		/// <summary>
		/// Force a new Alarm configuration onto the server, together with some text.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="description"></param>
		/// <param name="newState"></param>
		/// <param name="newOwner"></param>
		/// <param name="author"></param>
		/// <param name="priority"></param>
		public void newAlarmEntry(long id, string description, AlarmInfo.stateEnum newState, string newOwner, string author, int priority)
		{
			// ICommand.newAlarmEntry has no session parameter, so this call carries no SessionId.
			command.newAlarmEntry(id, description, newState, newOwner, author, priority);
		}

		/// <summary>
		/// Update the Map.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="parent"></param>
		/// <param name="id"></param>
		/// <param name="color"></param>
		/// <param name="background"></param>
		public void updateMap(string name, string parent, string id, System.Drawing.Color color, string background)
		{
			command.updateMap(name, parent, id, color, background, SessionId);
		}

		/// <summary>
		/// Get the Map childs.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public ArrayList getMapChilds(string id)
		{
			// Forwarded without SessionId because ICommand.getMapChilds takes none; the image,
			// user-selection, config-check and allowed-user calls below do the same.
			return command.getMapChilds(id);
		}

		/// <summary>
		/// Get the deprecated Camera List.
		/// </summary>
		/// <param name="mapId"></param>
		/// <returns></returns>
		public ArrayList getCameraList(string mapId)
		{
			return command.getCameraList(mapId, SessionId);
		}

		/// <summary>
		/// Get Cameras from an ImageServer.
		/// </summary>
		/// <param name="guid"></param>
		/// <returns></returns>
		public ArrayList getCameraListForHost(Guid guid)
		{
			return command.getCameraListForHost(guid, SessionId);
		}

		/// <summary>
		/// Get a JPEG image from an ImageServer.
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="cameraId"></param>
		/// <param name="ticks"></param>
		/// <returns></returns>
		public ImageResponse getImage(Guid guid, string cameraId, long ticks)
		{
			return command.getImage(guid, cameraId, ticks);
		}

		/// <summary>
		/// Get a JPEG image from an ImageServer.
		/// </summary>
		/// <param name="alarmId"></param>
		/// <returns></returns>
		public ImageResponse getImage(long alarmId)
		{
 			return command.getImage(alarmId);
		}

		/// <summary>
		/// Get the User selection from the server.
		/// </summary>
		/// <returns></returns>
		public ArrayList getUserSelection()
		{
			return command.getUserSelection();
		}

		/// <summary>
		/// Update the userselection from the server.
		/// </summary>
		/// <param name="userChoice"></param>
		public void updateUserSelection(ArrayList userChoice)
		{
			command.updateUserSelection(userChoice);
		}

		/// <summary>
		/// Check the Image Server config.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public ArrayList checkImageServerConfig(object obj)
		{
			return command.checkImageServerConfig(obj);
		}

		/// <summary>
		/// Modify a role based on all kinds of parameters.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="func"></param>
		/// <param name="parm"></param>
		/// <param name="centralRoleUpdated"></param>
		/// <returns></returns>
		public Guid roleModify(Guid id, string func, string parm, CentralRole centralRoleUpdated)
		{
			return command.roleModify(id, func, parm, centralRoleUpdated, SessionId);
		}

		/// <summary>
		/// Get all Users or Groups For Camera.
		/// </summary>
		/// <param name="cameraId"></param>
		/// <param name="groupsToo"></param>
		/// <returns></returns>
		public	ArrayList getAllowedUserList(string cameraId, bool groupsToo)
		{
			return command.getAllowedUserList(cameraId, groupsToo);
		}

		/// <summary>
		/// Returns an arraylist which contains the cameras the user is alowed access to
		/// </summary>
		/// <param name="sources"></param>
		/// <param name="groupsToo"></param>
		/// <returns></returns>
		public ArrayList getAllowedUserList(Hashtable sources, bool groupsToo)
		{
			return command.getAllowedUserList(sources, groupsToo);
		}

		/// <summary>
		/// Log off user from the CWSP.
		/// </summary>
		public void userLogout()
		{
			// The remote logout runs first. If it throws, SID keeps its value and the exception
			// reaches the caller.
			command.userLogout(SessionId);
			SID = null;
		}

		/// <summary>
		/// Simple shadow method allowing a API client to read its SID, gives arround the
		/// login concept allowing to fetch a specific SID from the remote server.
		/// </summary>
		/// <returns>Returns the current SID as a string. This allows a client to communicate
		/// with non API based services, own created XML based services on the central server.</returns>
		public	string		getMySID()
		{
			// Returns an empty string before login, the server's value after a successful login,
			// and null after logout or a failed login.
			return SID;
		}

		/// <summary>
		/// Log against the service.
		/// </summary>
		/// <param name="logEntry"></param>
		public void Log(SimpleLogEntry logEntry)
		{
			// Chosen by overload resolution for SimpleLogEntry arguments. Both overloads pass the
			// entry unchanged to ICommand.Log, which takes object.
			command.Log(logEntry);
		}
		
		/// <summary>
		/// Log against the service.
		/// </summary>
		/// <param name="logEntry"></param>
		public void Log(Object logEntry)
		{
			// This object overload is the one that implements IExtCommand.Log.
			command.Log(logEntry);
		}

		#endregion
	}

	#endregion
}
