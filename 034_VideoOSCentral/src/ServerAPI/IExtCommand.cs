/*
 * Defines the session-free face of the command service that clients hold. ServerProxy implements
 * it and forwards each call to the matching ICommand method, adding the SessionId it got at login
 * wherever ICommand asks for one. There is no userLogin here, because ServerProxy.Authenticate
 * logs in. getMySID is added so a client can read the SID the login returned. Callers must
 * therefore have authenticated through ServerConnectionPoint before these methods reach a valid
 * session.
 */
using System;
using System.Collections;
using System.Drawing;

using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ServerAPI
{
	/// <summary>
	/// Decoupling the methods of the original ICommand by cleaning up the code base with
	/// the known SessionId. This method handling interfaces internally in the Server class
	/// having access to the Thread. ICall execute method passing as parameter.
	/// </summary>
	public interface IExtCommand
	{
		/// <summary>
		/// Allows the ServerResponse and ServerRequest objects. This is used to send custom information to
		/// the client, and to receive fixed results from the client.
		/// </summary>
		/// <param name="serverRequest">Request to be handled by the server, send to the client based API 
		/// execute method.</param>
		/// <returns>Return a server response object handled in the client side API, including the results
		/// of the request.</returns>
		ServerResponse execute(ServerRequest serverRequest);

		/// <summary>
		/// Get the configured object from the Server. The type and the id parameters are used as Keys
		/// used for identifying the object. The type sample VideoOS.Central.Configuration.User is a
		/// key cabable of identify a table in the configuration database and the string id identify
		/// the actual row in that table.
		/// </summary>
		/// <param name="type">The type argument is used to identify a server classtype definition. Defining
		/// which get method is to be used further down the server part.</param>
		/// <param name="id">The identification string identify the object, like a UserId is used to receive a 
		/// user from the repository of allowed users through the get() method in the UserCollection object.</param>
		/// <returns>Return an allocated server configuration object.</returns>
		object getObject(Type type, string id);
		
		/// <summary>
		/// Get the configured object from the Server. The type and the id parameters are used as Keys
		/// used for identifying the object. The type sample VideoOS.Central.Configuration.User is a
		/// key cabable of identify a table in the configuration database and the int id identify
		/// the actual row in that table.
		/// </summary>
		/// <param name="type">The type argument is used to identify a server classtype definition. Defining
		/// which get method is to be used further down the server part.</param>
		/// <param name="id">The identification int identify the object, like a RoleId is used to receive a 
		/// user from the repository of ServerTasks through the get() method in the TaskCollection object.</param>
		/// <returns>Return an allocated server configuration object.</returns>
		object getObject(Type type, int id);

		/// <summary>
		/// Get all object of a specific type, defined by the configuration scheme. The get method among other
		/// fetch the object by its uuid key. The getAll allow the fetching of all objects, in stead of one.
		/// This method allow to ask the server for all hardware with the owning harware device with the call
		/// e.g. getAllObject("System.Configuration.Hardware", "9B4B72C4-97F3-4d33-89AB-067BCC69E036").
		/// </summary>
		/// <param name="type">The type argument is used to identify a server classtype definition. Defining
		/// which get method is to be used further down the server part.</param>
		/// <param name="id">The identification string identify the object, in this case a guid defining
		/// an object type and its id combined.
		/// e.g.	TableName_Id	Direction of fetching
		/// Hardware	DeviceId	0
		/// (5)=Camera	8D9F136D-3070-46a2-91F2-E57CB846F6D5	0
		/// (6)=Microfone	ec8805ce-3842-453e-8f23-fa201b4ecc82	0
		/// 
		/// (5, 6)=CameraStreamProfile	CameraId		1
		/// (4)=Motion	(CameraId)		0
		/// +Camera	(CameraId)		0
		/// +Microfone	(CameraId)		0
		/// +CameraStreamProfile	(CameraId)		1
		/// +Alarm	AlarmId		0
		/// 
		/// 8,9=Device	DeviceId		1
		/// (7)=Crossing	(DeviceId)		0
		/// +Device	(DeviceId)		1
		/// +Pairs
		/// 
		/// 10,11=Pair	(2A'nd DeviceId)		1
		/// (1)=Action	(2A'nd DeviceId)		0
		///</param>
		/// <returns>Return an ArrayList containing all allocated server configuration objects.</returns>
		ArrayList getAllObjects(Type type, string id);

		/// <summary>
		/// Update the default or save as new object in configuration database.
		/// Allow to call implementation by type to cast a specific call based on the type.
		/// </summary>
		/// <param name="type">Type definition stating the type of the object to be mapped.</param>
		/// <param name="id">Stating the Id of which scope to call (0 = domain, 1 = subscriber, 2 = profile,
		/// 3 = camera based.</param>
		/// <param name="obj">The value of the <see cref="VideoOS.Central.Configuration.ConfigurationItem"/>
		/// based class to map to the configuration. One of the User, Device, Applications, Pluging...</param>
		void saveObject(Type type, string id, object obj);

		/// <summary>
		/// Delete any <see cref="VideoOS.Central.Configuration.ConfigurationItem"/> object
		/// definition based on the type, using the ClassName to determine the action.
		/// </summary>
		/// <param name="type">Server type to be used when deleting the object.</param>
		/// <param name="id1">First identification string of the object.</param>
		/// <param name="id2">Second identification string of the object in the adress space.</param>
		/// <returns>Return boolean. </returns>
		bool deleteObject(Type type, string id1, string id2);

		/// <summary>
		/// Deletes any alan available instances. This method will delete the overall list of available alarm
		/// defintions including e.g. AlarmAction.
		/// </summary>
		/// <param name="guid">The alarm guid for which to be deleted.</param>
		void deleteHost(Guid guid);

		/// <summary>
		/// There are two update methods available in the command interface, this allows
		/// when an existing message filter for generic text messages are to be updated.
		/// It take an id and a boolean as a flag.
		/// </summary>
		/// <param name="msg">The filter message identificator.</param>
		/// <param name="check">Boolean value for the inhibited flag in the patterns and profiles.</param>
		void setMsgFilter(string msg, bool check);

		/// <summary>
		/// Write an alarm to the ADO.NET database, using the alarm names and a default owner and state. 
		/// </summary>
		/// <param name="id">Alarm identificator.</param>
		/// <param name="description">Description of the alarm.</param>
		/// <param name="newState">State of the alarm not yet delivered to clients, and handled.</param>
		/// <param name="newOwner">Who is to handle the alarm delivered, and later on handled.</param>
		/// <param name="author">Who authored the alarm, when written to the alarm database.</param>
		/// <param name="priority">Definition based on the AlarmDefintions table and its categorical definition.</param>
		void newAlarmEntry(long id, string description, AlarmInfo.stateEnum newState, string newOwner, string author, int priority);

		/// <summary>
		/// Update the map
		/// </summary>
		/// <param name="name"></param>
		/// <param name="parent"></param>
		/// <param name="id"></param>
		/// <param name="color"></param>
		/// <param name="background"></param>
		void updateMap(string name, string parent, string id, System.Drawing.Color color, string background);
		
		/// <summary>
		/// Get the Map childs.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		ArrayList getMapChilds(string id);

		/// <summary>
		/// Get the deprecated Camera List.
		/// </summary>
		/// <param name="mapid"></param>
		/// <returns></returns>
		ArrayList getCameraList(string mapid);

		/// <summary>
		/// Get Cameras from an ImageServer.
		/// </summary>
		/// <param name="guid"></param>
		/// <returns></returns>
		ArrayList getCameraListForHost(Guid guid);

		/// <summary>
		/// Get a JPEG image from an ImageServer.
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="cameraId"></param>
		/// <param name="ticks"></param>
		/// <returns></returns>
		ImageResponse getImage(Guid guid, string cameraId, long ticks);

		/// <summary>
		/// Get a JPEG image from an ImageServer.
		/// </summary>
		/// <param name="alarmId"></param>
		/// <returns></returns>
		ImageResponse getImage(long alarmId);
		
		/// <summary>
		/// Get the User selection from the server.
		/// </summary>
		/// <returns></returns>
		ArrayList getUserSelection();

		/// <summary>
		/// Update the userselection from the server.
		/// </summary>
		/// <param name="userChoice"></param>
		void updateUserSelection(ArrayList userChoice);

		/// <summary>
		/// Check the Image Server config.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		ArrayList checkImageServerConfig(object obj);

		/// <summary>
		/// Modify a role based on all kinds of parameters.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="func"></param>
		/// <param name="parm"></param>
		/// <param name="centralRoleUpdated"></param>
		/// <returns></returns>
		Guid roleModify(Guid id, string func, string parm, CentralRole centralRoleUpdated);

		/// <summary>
		/// Get Users or Groups For Camera.
		/// </summary>
		/// <param name="cameraId"></param>
		/// <param name="groupsToo"></param>
		/// <returns></returns>
		ArrayList getAllowedUserList(string cameraId, bool groupsToo);
		/// <summary>
		/// Hashtable overload matching ICommand's. ServerProxy forwards it without any session id,
		/// as it does the string overload above.
		/// </summary>
		ArrayList getAllowedUserList(Hashtable sources, bool groupsToo);

		/// <summary>
		/// Get the user display name from the framework, and return the string based representation.
		/// </summary>
		/// <returns>Returns a clear-text representation of the user display name.</returns>
		string getDisplayName();

		/// <summary>
		/// Get the SID from the login processing on the server side
		/// </summary>
		/// <returns></returns>
		string getMySID();

		/// <summary>
		/// Log out the user from the framework.
		/// </summary>
		void userLogout();

		/// <summary>
		/// Log against the framework
		/// </summary>
		/// <param name="logEntry"></param>
		void Log(object logEntry);
	}
}
