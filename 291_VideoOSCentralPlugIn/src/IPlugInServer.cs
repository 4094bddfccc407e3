using System;
using System.Collections;

namespace VideoOS.Central.PlugIn 
{
	/// <summary>
	/// Implement the plug-in interface to define a new plug-in type and plug-in server strategy
	/// to make the plug-in available to the demarc system
	/// </summary>
	public interface IPlugInServer 
	{
		/// <summary>
		/// The plug in will be intial;ized using the plug-in events and this will allow it
		/// to integrate with the event notification system.
		/// </summary>
		void Init(IPlugInEvents plugInEvents);

		/// <summary>
		/// Id for the event handle guid
		/// </summary>
		Guid guid();

		/// <summary>
		/// Load the configuration, null for the first or empty initialization
		/// </summary>
		void ConfigurationLoad(string configXML);

		/// <summary>
		/// Configuration after load to initialize things that may want to access
		/// other parts of puts.
		/// </summary>
		void AfterLoad();

		/// <summary>
		/// Shut down the plug-in
		/// </summary>
		void Close();

		/// <summary>
		/// Save the configuration.
		/// </summary>
		string ConfigurationSave();

		/// <summary>
		/// Return the hashtable mapping of the embedded configuration
		/// control - returning null implies no configuration and null is the default
		/// </summary>
		Hashtable ServerConfigurationLayout();


		/// <summary>
		/// This function asks for the list of the types of the plug-in
		/// </summary>
		ArrayList Types();

		/// <summary>
		/// This function asks for the specifics of a specific type
		/// </summary>
		PlugInItemTypeDefinition TypeDefinition(Guid type);

		/// <summary>
		/// Save the connection definition with the following parameter list. In the
		/// setting the calls the plug in can determine which configuration id to
		/// return. The id is the dredge id token received in calls to the events layer (i.e. it is the server id or the remove id etc in demarc).
		/// The plug-in should key off this to determine which server if on does not exist it may be created.
		/// The recommended strategy is to associate the demarc server id for parent items.
		/// So node A in the data model is call targetX with a type of interceptry, We may have a definition that
		/// create target1 a the instance of the puts server id A if it does not pre-exist (because of a configuration reload).
		/// or of course if tis is the first time and the system has not been initialized.
		/// </summary>
		Guid SaveServerConnection(Guid id,Hashtable parameters);

		/// <summary>
		/// Retrieve the definition of a the parameters of a conenction by id
		/// </summary>
		Hashtable ServerConnectionConfig(Guid connectionId);

		/// <summary>
		/// Delete the server configuration due a remove operation in the base system.
		/// This likely means for intenral configuration it should be removed. If it jus was
		/// the last item of the plugin being removed it may be wishful to have it not delete.
		/// But if the plug-in does not remeber the information it also can forget it.
		/// </summary>
		void DeleteServerConfiguration(Guid server);

		/// <summary>
		/// Open up the sever logging callbacks and start the server - this based on what
		/// the plug-in in exe does in puts.
		/// </summary>
		void OpenServerConnection(Guid server);

		/// <summary>
		/// Close the connection. 
		/// </summary>
		void CloseServerConnection(Guid server);

		/// <summary>
		/// Provide a callback to the plug-in when an action on the context menu is selected with the context of the item
		/// selected. This is the item specific id that is to be managed, and the item parent is the server id.
		/// If the item was the server that is managed than parent = id, otherwise the parent is the server.
		/// </summary>
		/// <param name="parentGuid">The parent of the item (e.g. server id etc)</param>
		/// <param name="itemGuid">The item guid that is representing the item for which the action is take</param>
		/// <param name="action">The PlugInContextMenuClientAction provided in the layout</param>
		void UserContextMenuAction(Guid parentGuid, Guid itemGuid, object action);

        /// <param name="server">Teh guid fore teh server this event is associated with</param>
        /// <param name="serverName">teh server name it came from</param>
        /// <param name="item">teh guid fore the item it is from</param>
        /// <param name="itemName">teh item name it is from</param>
        /// <param name="eventText">text of the event</param>
        /// <param name="dateTime">time</param>
        void GeneralEventNotification(Guid server, string serverName, string item, string itemName, string eventText, DateTime dateTime);
	}
}
