/*
 * Defines the server's command service contract that ServerProxy reaches over .NET Remoting. It
 * covers configuration objects addressed by a Type plus a string or int id, alarms, maps, camera
 * lists, images, user selections, roles and login. Most methods take the SessionId that was given
 * to userLogin, so userLogin must come first and userLogout ends that session. getMapChilds,
 * getImage, getUserSelection, updateUserSelection, checkImageServerConfig, getAllowedUserList,
 * newAlarmEntry and Log take no session id. Because calls cross a remoting boundary, every
 * argument and return value must be serializable or marshal by reference.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Drawing;

using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ServerAPI
{
	/// <summary>
	/// Interface for communication between client and server.
	/// </summary>
	public interface ICommand
	{
		/// <summary>
		/// Allows the ServerResponse and ServerRequest objects. This is used to send custom information to
		/// the client, and to receive fixed results from the client.
		/// </summary>
		/// <param name="serverRequest">Request to be handled by the server, send to the client based API 
		/// execute method.</param>
		/// <param name="SessionId">The active session id used for the remote connection to handle the
		/// object (used by the Domain part of the application).</param>
		/// <returns>Return a server response object handled in the client side API, including the results
		/// of the request.</returns>
		ServerResponse execute(ServerRequest serverRequest, Guid SessionId);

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
		/// <param name="SessionId">Used by the Domain part of the application to receive the request through
		/// one the ServerConnection and ServerProxy objects.</param>
		/// <returns>Return an allocated server configuration object.</returns>
		object getObject(Type type, string id, Guid SessionId);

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
		/// <param name="SessionId">Used by the Domain part of the application to receive the request through
		/// one the ServerConnection and ServerProxy objects.</param>
		/// <returns>Return an allocated server configuration object.</returns>
		object getObject(Type type, int id, Guid SessionId);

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
		/// <param name="SessionId">Used by the Domain part of the application to receive the request through
		/// one the ServerConnection and ServerProxy objects.</param>
		/// <returns>Return an ArrayList containing all allocated server configuration objects.</returns>
		ArrayList getAllObjects(Type type, string id, Guid SessionId);

		/// <summary>
		/// Update the default or save as new object in configuration database.
		/// Allow to call implementation by type to cast a specific call based on the type.
		/// </summary>
		/// <param name="type">Type definition stating the type of the object to be mapped.</param>
		/// <param name="id">Stating the Id of which scope to call (0 = domain, 1 = subscriber, 2 = profile,
		/// 3 = camera based.</param>
		/// <param name="obj">The value of the <see cref="VideoOS.Central.Configuration.ConfigurationItem"/>
		/// based class to map to the configuration. One of the User, Device, Applications, Pluging...</param>
		/// <param name="SessionId">Identificator for calling command context.</param>
		void saveObject(Type type, string id, object obj, Guid SessionId);

		/// <summary>
		/// Delete any <see cref="VideoOS.Central.Configuration.ConfigurationItem"/> object
		/// definition based on the type, using the ClassName to determine the action.
		/// </summary>
		/// <param name="type">Server type to be used when deleting the object.</param>
		/// <param name="id">First identification string of the object.</param>
		/// <param name="id2">Second identification string of the object in the adress space.</param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// delete of the object.</param>
		/// <returns>Return boolean. </returns>
		bool deleteObject(Type type, string id, string id2, Guid SessionId);

		/// <summary>
		/// There are two update methods available in the command interface, this allows
		/// when an existing message filter for generic text messages are to be updated.
		/// It take an id and a boolean as a flag.
		/// </summary>
		/// <param name="msg">The filter message identificator.</param>
		/// <param name="check">Boolean value for the inhibited flag in the patterns and profiles.</param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// inhibition of messages older service based on a filter id.</param>
		void setMsgFilter(string msg, bool check, Guid SessionId);

		/// <summary>
		/// Deletes any alan available instances. This method will delete the overall list of available alarm
		/// defintions including e.g. AlarmAction.
		/// </summary>
		/// <param name="guid">The alarm guid for which to be deleted.</param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// alarm deletion.</param>
		void deleteHost(Guid guid, Guid SessionId);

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
		/// This interface method allow to update a map based on the available and known map by its identificator.
		/// The method allow to change the map name, define a map as the parent map, all map required are defined
		/// by the configuration domain properties. The background integer definition used in old model to mark
		/// backgrounds is defined in the Map object now, but kept as an argument for now.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="parent"></param>
		/// <param name="id"></param>
		/// <param name="color"></param>
		/// <param name="background"></param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// map update.</param>
		void updateMap(string name, string parent, string id, System.Drawing.Color color, string background, Guid SessionId);
		
		/// <summary>
		/// Fetch the cameras available as children to a map. Objects of the Map class, using its .cameras
		/// property gives an alternate way of fetching cameras on a map.
		/// </summary>
		/// <param name="id">Map id of the parent map in the map list.</param>
		/// <returns>An ArrayList holding the children of the parent Map object.</returns>
		ArrayList getMapChilds(string id);

		/// <summary>
		/// Get the camera list from the server connection. This method will only return some
		/// properties and a partial list of the cameras available on the given map.
		/// </summary>
		/// <param name="mapid">The map (id) to be used when fetching the list set off cameras
		/// defined on the known map.</param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// camera list fetch. Based on this property the APi user is located.</param>
		/// <returns>A camera list (ArrayList) with returned cameras matching the map defined
		/// in the function argument.</returns>
		ArrayList getCameraList(string mapid, Guid SessionId);

		/// <summary>
		/// Get the cameraList (ArrayList) located on the known image server.
		/// </summary>
		/// <param name="guid">The image server id defined when the controling object by a key known to the database,
		/// was allocated.</param>
		/// <param name="SessionId">Property identificating the session to be used when performing the
		/// host camera list fetch. Based on this property the APi user is located.</param>
		/// <returns>A cameralist (ArrayList) containing only active/current Host cameras.</returns>
		ArrayList getCameraListForHost(Guid guid, Guid SessionId);

		/// <summary>
		/// Get an image from the cental server. This image is not to be controled, it is the same
		/// image as would be located having a specific purpose. An image id is placed each time
		/// an alarm is generated. The unique id referencing to the alarm held to be resposible, and
		/// when saving an image as a result of a PushTrigger. The PushTrigger allocate the image
		/// and some available meredata on the expected server.
		/// </summary>
		/// <param name="guid">The image server id, define where the image is located and from where
		/// central should fetch the data.</param>
		/// <param name="cameraId">The camera guid defining cameras on the archive origin.</param>
		/// <param name="ticks">The time of archived image.</param>
		/// <returns>Return an image buffer (of DataRequestResult alike attributes) posted when requesting images
		/// previsously allocated.</returns>
		ImageResponse getImage(Guid guid, string cameraId, long ticks);

		/// <summary>
		/// Get an image from the cental server. This image is not to be controled, it is the same
		/// image as would be located having a specific purpose. An image id is placed each time
		/// an alarm is generated. The unique id referencing to the alarm held to be resposible, and
		/// when saving an image as a result of a PushTrigger. The PushTrigger allocate the image
		/// and some available meredata on the expected server.
		/// </summary>
		/// <param name="alarmid">The alarm id to be used perform the retrival of a located image, when the
		/// alarm (with a image URI) arrived on the server.</param>
		/// <returns>Return an image buffer (of DataRequestResult alike attributes) posted when requesting images
		/// previsously allocated.</returns>
		ImageResponse getImage(long alarmId);
		
		/// <summary>
		/// Get the current user selection list, including the current order and sort of the list items.
		/// </summary>
		/// <returns>Return an ArrayList based on strings encoding a UserSelection on the known CWSP.</returns>
		ArrayList getUserSelection();

		/// <summary>
		/// Update the users current user selection in the CWSP. This list is from that stage on, referenced
		/// to as the user selection.
		/// </summary>
		/// <param name="userChoice">The list stating the items selected as being the users selection
		/// (this arraylist overrides a complete entry in the data repository (MWSP)).</param>
		void updateUserSelection(ArrayList userChoice);

		/// <summary>
		/// Check the the active ImageServer configuration. This method works through a counter scheme.
		/// Each time an ImageServer changes state through a user action, the counter are increased by
		/// one. The control check method is used to poll the ImageServer state and see he current counter
		/// relative to the last published ImageServer state counter defined by the first ImageServer state
		/// poll of information. A polling schedule run each 20 seconds., and not time based. To bypass CCTV
		/// service monitoring systems.
		/// </summary>
		/// <param name="obj">Object type status args.</param>
		/// <returns>Return a boolean stating that a controling entity is required to fetch and report the 
		/// current ImageServer configuration.</returns>
		ArrayList checkImageServerConfig(object obj);

		/// <summary>
		/// A CentralRole implements a complete version control. This is used to update the definition
		/// of a CentralRole. It accepts a number of function types, either 1=Delete or 2=Update.
		/// As an extension a special usecase exist, 3=remove cameras. This allow the caller to
		/// unlink mapped cameras.
		/// </summary>
		/// <param name="id">Role to be locally deleted.</param>
		/// <param name="func">Wanted function scope.</param>
		/// <param name="parm">Use to determin type of call.</param>
		/// <param name="centralRoleUpdated">Role to be locally updated.</param>
		/// <param name="SessionId">Scope property used to allow session anchorings, used for the Server proxy,
		/// but not the services exposed from the Server class.</param>
		/// <returns>Returns a Guid value, as a result of a deleted or updated role. The method can allso return
		/// an empty Guid. All as issued a update or delete action expecting success or a failure.</returns>
		Guid roleModify(Guid id, string func, string parm, CentralRole centralRoleUpdated, Guid SessionId);

		/// <summary>
		/// Get Users or Groups For Camera.
		/// </summary>
		/// <param name="cameraId">Camera to search for</param>
		/// <param name="groupsToo">Search the tree above, for all groups that define the camera in its mapping.
		/// This allows an implementation of inheritance even for this mapping (from a role point of view).</param>
		/// <returns>Return an ArrayList with all users or groups having this camera in it list of
		/// set of available cameras.</returns>
		ArrayList getAllowedUserList(string cameraId, bool groupsToo);

		/// <summary>
		/// Overload of getAllowedUserList that takes a Hashtable of sources instead of a single
		/// camera id. Like the string overload, it carries no SessionId. ServerProxy passes both
		/// arguments on unchanged, so any meaning of the table's keys and values is defined on the
		/// server side.
		/// </summary>
		ArrayList getAllowedUserList(Hashtable sources, bool groupsToo);

		/// <summary>
		/// User may log off from the central services using this method.
		/// </summary>
		/// <param name="SessionId">Stating which session the user is to be loged out from.</param>
		void userLogout(Guid SessionId);

		/// <summary>
		/// User may log on to the service using the user login method.
		/// </summary>
		/// <param name="principal">Identificate the protected resource (user/group).</param>
		/// <param name="SessionId">Stating the active sessionid for the roled off core connection.</param>
		/// <param name="isLocalAdmin">Identificate if the current user is a local administrator. This parameter
		/// is used as a state to have the user authenticated on Windows level.</param>
		/// <returns>Returns a String identificating the SID for all other service based calls to the server.</returns>
		string userLogin(IPrincipal principal, Guid SessionId, bool isLocalAdmin);

		/// <summary>
		/// The above method to user login, use the main call to look up the authentication on a database
		/// request. The following method variation is intended to work as a proxy method from a client.
		/// When this method return NullPointerException the calls to it from the client, is performance
		/// by the client.
		/// </summary>
		/// <returns>Return the user decoded and encoded display name.</returns>
		string getDisplayName(Guid SessionId);

		/// <summary>
		/// Log against the service.
		/// </summary>
		/// <param name="logEntry">A message base object based on the <see cref="VideoOS.Central.Shared.Command.SimpleLogEntry"/>.</param>
		void Log(object logEntry);
	}
}
