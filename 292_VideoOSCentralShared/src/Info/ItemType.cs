namespace VideoOS.Central.Shared.Info
{
	/// <summary>
	/// The possible item types
	/// </summary>
	public enum ItemType
	{
		/// <summary>Unknown</summary>
		unknown,
		/// <summary>A server</summary>
		server, 
		/// <summary>A camera</summary>
		camera, 
		/// <summary>An input</summary>
		input, 
		/// <summary>A map</summary>
		map, 
		/// <summary>The collection of maps</summary>
		maps, 
		/// <summary>A user</summary>
		user, 
		/// <summary>The collection of users</summary>
		users, 
		/// <summary>A user group</summary>
		usergroup,
		/// <summary>
		/// Member of a role.
		/// </summary>
		rolemember, 
		/// <summary>Collection of servers</summary>
		servers,
		/// <summary>An alarm</summary>
		alarm, 
		/// <summary>A collection of alarms</summary>
		alarms,
		/// <summary>Collection of alarm destinations</summary>
		destinations,
		/// <summary>An alarm filter</summary>
		filter,
		/// <summary>Logsetting data item</summary>
		logsetting,
		/// <summary>License data item</summary>
		license,
		/// <summary>A role</summary>
		role,
		/// <summary>Collection of roles</summary>
		roles,	
		/// <summary>An alarm destination.</summary>
		destination,
		/// <summary>Collection of groups (users or roles).</summary>
		groups,
		/// <summary>A plugin item</summary>
		plugin,
		/// <summary>An alarm time item</summary>
		alarmTime,
		/// <summary>A collection of alarm times</summary>
		alarmTimes,
		/// <summary>Configured alarm priorities</summary>
		priorityDefinition,
		/// <summary>
		/// Values follow declaration order, so new members must be added only at the end to keep
		/// stored numbers valid.
		/// </summary>
		output,
        /// <summary>
        /// A microphone.
        /// </summary>
        microphone,
        /// <summary>A speaker</summary>
		speaker,
		/// <summary>A folder of the navigation trees (servers, time profiles, alarm sources)</summary>
		folder,
		/// <summary>A folder of cameras</summary>
		cameraFolder,
		/// <summary>General settings data item</summary>
		generalSettings,
		/// <summary>The folder of the general settings</summary>
		generalFolder,
		/// <summary>An auxiliary device</summary>
		auxiliary,
		/// <summary>A user-defined event</summary>
		userEvent
	} 
}
