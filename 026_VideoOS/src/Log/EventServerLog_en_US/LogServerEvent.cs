namespace VideoOS.Log.EventServerLog_en_US
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class EventServer
    {

		private LogClient m_LogClient;

        /// <summary>
        /// Creates a new instance of the EventServer class to use for logging related to application EventServer. 
        /// </summary>
        public EventServer()
        {
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Creates a new instance of the EventServer class to use for logging related to application EventServer
        /// with a given LogClient (Recommended for testability)
        /// </summary>
        /// <param name="logClient">The logClient to use for this instance</param>
        public EventServer(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        public void SetServer(string server) {
			m_LogClient.SetServer(server);
		}

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        ///	<param name="cacheID">Unique ID used when caching the configuration. Must be the same as when generating the source files.</param>
        public void SetServer(string server, string cacheID) {
			m_LogClient.SetServer(server, cacheID);
		}

        ///	<summary>
        /// Sets the authentication mode (integrated Windows Authentication or Basic authentication).
        /// </summary>
        ///	<param name="authentication">What type of authentication to use.</param>
        public void SetAuthentication(Authentication authentication) {
			m_LogClient.SetAuthentication(authentication);
		}

        ///	<summary>
        /// When basic authentication is in use, username and password must be set for the logging to work.
        /// <para>This method is not required when using Windows Authentication</para>
        /// </summary>
        ///	<param name="username">Username to be used for basic authentication.</param>
        ///	<param name="password">Password to be used for basic authentication.</param>
        public void SetCredentials(string username, string password) {
			m_LogClient.SetCredentials(username, password);
		}

        ///	<summary>
        /// The user id of the windows user to trigger the log entry.
        /// <para>When using BasicAuthentication, set to empty string ("").</para>
        /// <para>When using Windows authentication while logging, set to System.Environment.UserDomainName.ToString() + @"\" + System.Environment.UserName</para>
        /// </summary>
        ///	<param name="userId">The user id of the windows user to trigger the log entry.</param>
        public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

        ///	<summary>
        /// Set info about where the user triggering the operations is located. Is a free string used to distinquish the locations.
        /// </summary>
        ///	<param name="userLocation">Info about where the user triggering the operations is located.</param>
        public void SetUserLocation(string userLocation) {
			m_LogClient.SetUserLocation(userLocation);
		}

        ///	<summary>
        /// The file queue path is the directory that is used for persistent queuing. 
        /// This is used for when the log server is offline.
        /// Log entries are held in a queue when the server is disconnected. The file queue
        /// is the physical location of that queue.
        /// </summary>
        ///	<param name="path">A directory where the log requests will be stored during offline periods</param>
        public void SetFileQueuePath(string path) {
			m_LogClient.SetFileQueuePath(path);
		}

        ///	<summary>
        /// Sets number of elements before attempting to flush to disk.
        /// Default value is 300 elements.
        /// </summary>
        /// <param name="flushSize">how many elements, the queue will keep before flushing to disk</param>
        public void SetFileQueueFlushSize(int flushSize) {
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

        ///	<summary>
        /// Sets in seconds: How often to attempt to flush elements to disk.
        /// Default value is 2 seconds.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Number of seconds.</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

        /// <summary>
        ///  Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        ///  in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        ///  which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

        /// <summary>
        /// Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        /// in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        /// which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

        ///	<summary>
		/// Trust all files currently in the logs' cache.
		/// <para>This is useful when logging much dynamic data (e.g. from plug-ins) that does not match any object.xml.</para>
		/// <para>If files are not trusted, the logging will only go to the hard coded access control node as only template variables are accepted.
		/// Besides normal security, there is a risk of bruch forcing if untrusted.</para>
        /// </summary>
        public void TrustCultureFiles() {
			m_LogClient.TrustCultureFiles();
		}

        /// <summary>
        /// Gets the version of the logging server.
        /// </summary>
        /// <param name="major">Major version of the server</param>
        /// <param name="minor">Minor version of the server</param>
        /// <param name="revision">Revision of the server</param>
        /// <returns>true if the version could be retrieved, false if not.</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


	/// <summary>
	/// This class contains methods which apply to the Map group on the Map tab.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Map
    {

		private LogClient m_LogClient;

        /// <summary>
        /// Creates a new instance of the Map class to use for logging related to group Map. 
        /// </summary>
        public Map()
        {
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Creates a new instance of the Map class to use for logging related to group Map
        /// with a given LogClient (Recommended for testability)
        /// </summary>
        /// <param name="logClient">The logClient to use for this instance</param>
        public Map(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        public void SetServer(string server) {
			m_LogClient.SetServer(server);
		}

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        ///	<param name="cacheID">Unique ID used when caching the configuration. Must be the same as when generating the source files.</param>
        public void SetServer(string server, string cacheID) {
			m_LogClient.SetServer(server, cacheID);
		}

        ///	<summary>
        /// Sets the authentication mode (integrated Windows Authentication or Basic authentication).
        /// </summary>
        ///	<param name="authentication">What type of authentication to use.</param>
        public void SetAuthentication(Authentication authentication) {
			m_LogClient.SetAuthentication(authentication);
		}

        ///	<summary>
        /// When basic authentication is in use, username and password must be set for the logging to work.
        /// <para>This method is not required when using Windows Authentication</para>
        /// </summary>
        ///	<param name="username">Username to be used for basic authentication.</param>
        ///	<param name="password">Password to be used for basic authentication.</param>
        public void SetCredentials(string username, string password) {
			m_LogClient.SetCredentials(username, password);
		}

        ///	<summary>
        /// The user id of the windows user to trigger the log entry.
        /// <para>When using BasicAuthentication, set to empty string ("").</para>
        /// <para>When using Windows authentication while logging, set to System.Environment.UserDomainName.ToString() + @"\" + System.Environment.UserName</para>
        /// </summary>
        ///	<param name="userId">The user id of the windows user to trigger the log entry.</param>
        public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

        ///	<summary>
        /// Set info about where the user triggering the operations is located. Is a free string used to distinquish the locations.
        /// </summary>
        ///	<param name="userLocation">Info about where the user triggering the operations is located.</param>
        public void SetUserLocation(string userLocation) {
			m_LogClient.SetUserLocation(userLocation);
		}

        ///	<summary>
        /// The file queue path is the directory that is used for persistent queuing. 
        /// This is used for when the log server is offline.
        /// Log entries are held in a queue when the server is disconnected. The file queue
        /// is the physical location of that queue.
        /// </summary>
        ///	<param name="path">A directory where the log requests will be stored during offline periods</param>
        public void SetFileQueuePath(string path) {
			m_LogClient.SetFileQueuePath(path);
		}

        ///	<summary>
        /// Sets number of elements before attempting to flush to disk.
        /// Default value is 300 elements.
        /// </summary>
        /// <param name="flushSize">how many elements, the queue will keep before flushing to disk</param>
        public void SetFileQueueFlushSize(int flushSize) {
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

        ///	<summary>
        /// Sets in seconds: How often to attempt to flush elements to disk.
        /// Default value is 2 seconds.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Number of seconds.</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

        /// <summary>
        ///  Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        ///  in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        ///  which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

        /// <summary>
        /// Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        /// in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        /// which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

        ///	<summary>
		/// Trust all files currently in the logs' cache.
		/// <para>This is useful when logging much dynamic data (e.g. from plug-ins) that does not match any object.xml.</para>
		/// <para>If files are not trusted, the logging will only go to the hard coded access control node as only template variables are accepted.
		/// Besides normal security, there is a risk of bruch forcing if untrusted.</para>
        /// </summary>
        public void TrustCultureFiles() {
			m_LogClient.TrustCultureFiles();
		}

        /// <summary>
        /// Gets the version of the logging server.
        /// </summary>
        /// <param name="major">Major version of the server</param>
        /// <param name="minor">Minor version of the server</param>
        /// <param name="revision">Revision of the server</param>
        /// <returns>true if the version could be retrieved, false if not.</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        /// <summary>
        /// A map has been created.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="name">The name of the map that was created.</param>
        public void MapCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name) {
			Hashtable h = new Hashtable() {
				{ "name", name}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapCreated",
				"Map '{name}' created",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A map has been renamed.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="oldName">The previous name of the map.</param>
        /// <param name="newName">The new name of the map.</param>
        public void MapRenamed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldName, string newName) {
			Hashtable h = new Hashtable() {
				{ "oldName", oldName},
				{ "newName", newName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapRenamed",
				"Map '{oldName}' renamed to '{newName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// The configuration for a map has been changed.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="name">The name of the map that has been changed.</param>
        public void MapChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name) {
			Hashtable h = new Hashtable() {
				{ "name", name}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapChanged",
				"Map '{name}' changed",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A map has been deleted.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="name">The name of the map that was deleted.</param>
        public void MapDeleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name) {
			Hashtable h = new Hashtable() {
				{ "name", name}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapDeleted",
				"Map '{name}' deleted",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A hot zone that links to a sub map has been created.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapName">The name of the referenced map.</param>
        /// <param name="parentMapName">The map on which the hot zone is created.</param>
        public void HotzoneCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapName", subMapName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"HotzoneCreated",
				"Hot zone link to map '{subMapName}' created on '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A hot zone that links to a sub map has been deleted.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapName">The name of the referenced map.</param>
        /// <param name="parentMapName">The map on which the hot zone was deleted.</param>
        public void HotzoneDeleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapName", subMapName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"HotzoneDeleted",
				"Hot zone link to map '{subMapName}' removed from '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A camera has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the camera that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that camera has been placed on.</param>
        public void CameraAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"CameraAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A camera has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the camera that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that camera has been removed from.</param>
        public void CameraRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"CameraRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A microphone has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the microphone that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that microphone has been placed on.</param>
        public void MicrophoneAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MicrophoneAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A microphone has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the microphone that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that microphone has been removed from.</param>
        public void MicrophoneRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MicrophoneRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A speaker has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the speaker that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that speaker has been placed on.</param>
        public void SpeakerAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"SpeakerAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A speaker has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the speaker that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that speaker has been removed from.</param>
        public void SpeakerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"SpeakerRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A PTZ preset for a camera has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the preset that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that preset has been placed on.</param>
        public void PTZPresetAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"PTZPresetAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A PTZ preset for a camera has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the preset that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that preset has been removed from.</param>
        public void PTZPresetRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"PTZPresetRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A PTZ camera has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the camera that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that camera has been placed on.</param>
        public void PTZCameraAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"PTZCameraAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A PTZ camera has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the camera that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that camera has been removed from.</param>
        public void PTZCameraRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"PTZCameraRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A server has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the server that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that server has been placed on.</param>
        public void ServerAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ServerAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A server has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the server that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that server has been removed from.</param>
        public void ServerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ServerRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Text has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="mapName">The name of the map that text has been placed on.</param>
        public void TextAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string mapName) {
			Hashtable h = new Hashtable() {
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"TextAdded",
				"Text placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Text has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="mapName">The name of the map that text has been removed from.</param>
        public void TextRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string mapName) {
			Hashtable h = new Hashtable() {
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"TextRemoved",
				"Text removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An event has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the event that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that event has been placed on.</param>
        public void EventAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"EventAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An event has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the event that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that event has been removed from.</param>
        public void EventRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"EventRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An output has been placed on a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the output that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that output has been placed on.</param>
        public void OutputAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"OutputAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An output has been removed from a map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the output that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that output has been removed from.</param>
        public void OutputRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"OutputRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A custom overlay has been created on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="layerName">The name of the layer that was created.</param>
        public void LayerCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string layerName) {
			Hashtable h = new Hashtable() {
				{ "layerName", layerName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LayerCreated",
				"Custom overlay '{layerName}' created on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A custom overlay has been removed from a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="layerName">The name of the layer that was removed.</param>
        public void LayerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string layerName) {
			Hashtable h = new Hashtable() {
				{ "layerName", layerName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LayerRemoved",
				"Custom overlay '{layerName}' removed from smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a location has been created on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="locationName">The name of the linked location.</param>
        /// <param name="parentMapName">The parent map for the link.</param>
        public void LinkCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string locationName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "locationName", locationName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LinkCreated",
				"Link to '{locationName}' created on '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a location has been removed from a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="locationName">The name of the linked location.</param>
        /// <param name="parentMapName">The parent map for the link.</param>
        public void LinkRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string locationName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "locationName", locationName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LinkRemoved",
				"Link to '{locationName}' removed from '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a sub map has been created.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapName">The name of the referenced map.</param>
        /// <param name="parentMapName">The map on which the link was created.</param>
        public void LegacyLinkCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapName", subMapName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LegacyLinkCreated",
				"Link to legacy map '{subMapName}' created on '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a sub map on a child server has been created.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapId">The id of the referenced map.</param>
        /// <param name="subServer">The server on which the referenced map resides.</param>
        /// <param name="parentMapName">The map on which the link was created.</param>
        public void LegacyLinkToChildServerCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapId, string subServer, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapId", subMapId},
				{ "subServer", subServer},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LegacyLinkToChildServerCreated",
				"Link to legacy map '{subMapId}' on server '{subServer}' created on '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a sub map has been deleted.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapName">The name of the referenced map.</param>
        /// <param name="parentMapName">The map on which the link was deleted.</param>
        public void LegacyLinkRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapName", subMapName},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LegacyLinkRemoved",
				"Link to legacy map '{subMapName}' removed from '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A link to a sub map on a child server has been deleted.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="subMapId">The id of the referenced map.</param>
        /// <param name="subServer">The server on which the referenced map resides.</param>
        /// <param name="parentMapName">The map on which the link was deleted.</param>
        public void LegacyLinkToChildServerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapId, string subServer, string parentMapName) {
			Hashtable h = new Hashtable() {
				{ "subMapId", subMapId},
				{ "subServer", subServer},
				{ "parentMapName", parentMapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LegacyLinkToChildServerRemoved",
				"Link to legacy map '{subMapId}' on server '{subServer}' removed from '{parentMapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A location has been placed on a map or smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the location that has been placed on the map.</param>
        /// <param name="mapName">The name of the map that location has been placed on.</param>
        public void LocationAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LocationAdded",
				"'{itemName}' placed on map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A location has been removed from a map or smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="itemName">The name of the location that has been removed from the map.</param>
        /// <param name="mapName">The name of the map that location has been removed from.</param>
        public void LocationRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName) {
			Hashtable h = new Hashtable() {
				{ "itemName", itemName},
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LocationRemoved",
				"'{itemName}' removed from map '{mapName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A building has been added to a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="buildingName">The name of the building that was created.</param>
        public void BuildingAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"BuildingAdded",
				"Building '{buildingName}' created on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A building has been removed from a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="buildingName">The name of the building that was removed.</param>
        public void BuildingRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"BuildingRemoved",
				"Building '{buildingName}' removed from smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A changed has been made to a building on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="buildingName">The name of the building that was changed.</param>
        public void BuildingChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"BuildingChanged",
				"Building '{buildingName}' changed on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A building on a smart map has been renamed.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="oldBuildingName">The previous name of the building.</param>
        /// <param name="newBuildingName">The new name of the building.</param>
        public void BuildingRenamed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldBuildingName, string newBuildingName) {
			Hashtable h = new Hashtable() {
				{ "oldBuildingName", oldBuildingName},
				{ "newBuildingName", newBuildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"BuildingRenamed",
				"Building '{oldBuildingName}' renamed to '{newBuildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A default level has changed on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that is now the default level.</param>
        /// <param name="buildingName">The name of the building that was changed.</param>
        public void BuildingDefaultChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"BuildingDefaultChanged",
				"Level '{levelName}' set as default level in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A level has been added to a building on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that was created.</param>
        /// <param name="buildingName">The name of the building that the level was added to.</param>
        public void LevelAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LevelAdded",
				"Level '{levelName}' created in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A level has been removed from a building on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that was removed.</param>
        /// <param name="buildingName">The name of the building that the level was removed from.</param>
        public void LevelRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LevelRemoved",
				"Level '{levelName}' removed from building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A level or the items on the level on a smart map has been changed.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that was changed.</param>
        /// <param name="buildingName">The name of the building that the level was changed in.</param>
        public void LevelChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LevelChanged",
				"Level '{levelName}' changed in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A level in a building on a smart map has been renamed.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="oldLevelName">The previous name of the level.</param>
        /// <param name="newLevelName">The new name of the level.</param>
        /// <param name="buildingName">The name of the building that the level was changed in.</param>
        public void LevelRenamed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldLevelName, string newLevelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "oldLevelName", oldLevelName},
				{ "newLevelName", newLevelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"LevelRenamed",
				"Level '{oldLevelName}' renamed to '{newLevelName}' in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A item added to a level in a building on a smart map.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that the item was added to.</param>
        /// <param name="buildingName">The name of the building that the item was added to.</param>
        public void MapItemAddedToLevel(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapItemAddedToLevel",
				"Item added to level '{levelName}' in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A item on a level in a building on a smart map has been removed from the level.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="levelName">The name of the level that the item was removed from.</param>
        /// <param name="buildingName">The name of the level that the item was removed from.</param>
        public void MapItemRemovedFromLevel(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName) {
			Hashtable h = new Hashtable() {
				{ "levelName", levelName},
				{ "buildingName", buildingName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"MapItemRemovedFromLevel",
				"Item removed from level '{levelName}' in building '{buildingName}' on smart map",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A map has been displayed in the Smart Client.
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="mapName">The name of the map that has been displayed.</param>
        public void MapDisplayed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string mapName) {
			Hashtable h = new Hashtable() {
				{ "mapName", mapName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Map_Viewing" });
			m_LogClient.LogWrite(
				token,
				"Map",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Map",
				"",
				"Audit",
				"Map Viewing",
				Status.closed,
				Severity.info,
				"MapDisplayed",
				"Map '{mapName}' displayed",
                "en-US",
				h,
				list);
		}

	}


	/// <summary>
	/// This class contains methods which apply to the Alarms group on the Alarm tab.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Alarms
    {

		private LogClient m_LogClient;

        /// <summary>
        /// Creates a new instance of the Alarms class to use for logging related to group Alarms. 
        /// </summary>
        public Alarms()
        {
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Creates a new instance of the Alarms class to use for logging related to group Alarms
        /// with a given LogClient (Recommended for testability)
        /// </summary>
        /// <param name="logClient">The logClient to use for this instance</param>
        public Alarms(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        public void SetServer(string server) {
			m_LogClient.SetServer(server);
		}

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        ///	<param name="cacheID">Unique ID used when caching the configuration. Must be the same as when generating the source files.</param>
        public void SetServer(string server, string cacheID) {
			m_LogClient.SetServer(server, cacheID);
		}

        ///	<summary>
        /// Sets the authentication mode (integrated Windows Authentication or Basic authentication).
        /// </summary>
        ///	<param name="authentication">What type of authentication to use.</param>
        public void SetAuthentication(Authentication authentication) {
			m_LogClient.SetAuthentication(authentication);
		}

        ///	<summary>
        /// When basic authentication is in use, username and password must be set for the logging to work.
        /// <para>This method is not required when using Windows Authentication</para>
        /// </summary>
        ///	<param name="username">Username to be used for basic authentication.</param>
        ///	<param name="password">Password to be used for basic authentication.</param>
        public void SetCredentials(string username, string password) {
			m_LogClient.SetCredentials(username, password);
		}

        ///	<summary>
        /// The user id of the windows user to trigger the log entry.
        /// <para>When using BasicAuthentication, set to empty string ("").</para>
        /// <para>When using Windows authentication while logging, set to System.Environment.UserDomainName.ToString() + @"\" + System.Environment.UserName</para>
        /// </summary>
        ///	<param name="userId">The user id of the windows user to trigger the log entry.</param>
        public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

        ///	<summary>
        /// Set info about where the user triggering the operations is located. Is a free string used to distinquish the locations.
        /// </summary>
        ///	<param name="userLocation">Info about where the user triggering the operations is located.</param>
        public void SetUserLocation(string userLocation) {
			m_LogClient.SetUserLocation(userLocation);
		}

        ///	<summary>
        /// The file queue path is the directory that is used for persistent queuing. 
        /// This is used for when the log server is offline.
        /// Log entries are held in a queue when the server is disconnected. The file queue
        /// is the physical location of that queue.
        /// </summary>
        ///	<param name="path">A directory where the log requests will be stored during offline periods</param>
        public void SetFileQueuePath(string path) {
			m_LogClient.SetFileQueuePath(path);
		}

        ///	<summary>
        /// Sets number of elements before attempting to flush to disk.
        /// Default value is 300 elements.
        /// </summary>
        /// <param name="flushSize">how many elements, the queue will keep before flushing to disk</param>
        public void SetFileQueueFlushSize(int flushSize) {
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

        ///	<summary>
        /// Sets in seconds: How often to attempt to flush elements to disk.
        /// Default value is 2 seconds.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Number of seconds.</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

        /// <summary>
        ///  Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        ///  in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        ///  which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

        /// <summary>
        /// Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        /// in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        /// which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

        ///	<summary>
		/// Trust all files currently in the logs' cache.
		/// <para>This is useful when logging much dynamic data (e.g. from plug-ins) that does not match any object.xml.</para>
		/// <para>If files are not trusted, the logging will only go to the hard coded access control node as only template variables are accepted.
		/// Besides normal security, there is a risk of bruch forcing if untrusted.</para>
        /// </summary>
        public void TrustCultureFiles() {
			m_LogClient.TrustCultureFiles();
		}

        /// <summary>
        /// Gets the version of the logging server.
        /// </summary>
        /// <param name="major">Major version of the server</param>
        /// <param name="minor">Minor version of the server</param>
        /// <param name="revision">Revision of the server</param>
        /// <returns>true if the version could be retrieved, false if not.</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        /// <summary>
        /// An alarm definition has been created
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="alarmName">Name of the alarm definition</param>
        public void CreateAlarmDefinition(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string alarmName) {
			Hashtable h = new Hashtable() {
				{ "alarmName", alarmName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"CreateAlarmDefinition",
				"Alarm definition '{alarmName}' created",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm definition has been edited
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="alarmName">Name of the alarm definition</param>
        public void EditAlarmDefinition(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string alarmName) {
			Hashtable h = new Hashtable() {
				{ "alarmName", alarmName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"EditAlarmDefinition",
				"Alarm definition '{alarmName}' edited",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm definition has been renamed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="oldName">Name of the alarm definition before renaming</param>
        /// <param name="newName">Name of the alarm definition after renaming</param>
        public void RenameAlarmDefinition(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldName, string newName) {
			Hashtable h = new Hashtable() {
				{ "oldName", oldName},
				{ "newName", newName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"RenameAlarmDefinition",
				"Alarm definition '{oldName}' renamed to '{newName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm definition has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="alarmName">Name of the alarm definition</param>
        public void DeleteAlarmDefinition(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string alarmName) {
			Hashtable h = new Hashtable() {
				{ "alarmName", alarmName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"DeleteAlarmDefinition",
				"Alarm definition '{alarmName}' deleted",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm time profile has been created
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="profileName">Name of the alarm time profile</param>
        public void CreateAlarmTimeProfile(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string profileName) {
			Hashtable h = new Hashtable() {
				{ "profileName", profileName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_time_profile" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm time profile",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"CreateAlarmTimeProfile",
				"Alarm time profile '{profileName}' created",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm time profile has been edited
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="profileName">Name of the alarm time profile</param>
        public void EditAlarmTimeProfile(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string profileName) {
			Hashtable h = new Hashtable() {
				{ "profileName", profileName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_time_profile" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm time profile",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"EditAlarmTimeProfile",
				"Alarm time profile '{profileName}' edited",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm time profile has been renamed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="oldName">Name of the alarm time profile before renaming</param>
        /// <param name="newName">Name of the alarm time profile after renaming</param>
        public void RenameAlarmTimeProfile(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldName, string newName) {
			Hashtable h = new Hashtable() {
				{ "oldName", oldName},
				{ "newName", newName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_time_profile" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm time profile",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"RenameAlarmTimeProfile",
				"Alarm time profile '{oldName}' renamed to '{newName}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An alarm time profile has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="profileName">Name of the alarm time profile</param>
        public void DeleteAlarmTimeProfile(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string profileName) {
			Hashtable h = new Hashtable() {
				{ "profileName", profileName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_time_profile" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm time profile",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"DeleteAlarmTimeProfile",
				"Alarm time profile '{profileName}' deleted",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// The 'Delete logs older than' has changed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="days">Number of days</param>
        public void ChangeLogKeepTime(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string days) {
			Hashtable h = new Hashtable() {
				{ "days", days}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Logging" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Logging",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ChangeLogKeepTime",
				"Logs changed to be stored for '{days}' day(s)",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// The 'Delete closed alarms older than' has changed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="days">Number of days</param>
        public void ChangeClosedAlarmsKeepTime(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string days) {
			Hashtable h = new Hashtable() {
				{ "days", days}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_cleanup" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm cleanup",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ChangeClosedAlarmsKeepTime",
				"Closed alarms changed to be stored for '{days}' day(s)",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// The Other alarms has changed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="days">Number of days</param>
        public void ChangeOtherAlarmsKeepTime(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string days) {
			Hashtable h = new Hashtable() {
				{ "days", days}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarm_cleanup" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Alarm cleanup",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ChangeOtherAlarmsKeepTime",
				"Other alarms changed to be stored for '{days}' day(s)",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A disable alarm has been created
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="description">User-entered description</param>
        public void AddDisableAlarm(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string description) {
			Hashtable h = new Hashtable() {
				{ "description", description}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Disable_alarm" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Disable Alarm",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AddDisableAlarm",
				"Disabled alarm added: {description}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A disable alarm has been modified
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="descriptionOld">User-entered description</param>
        /// <param name="descriptionNew">User-entered description</param>
        public void ModifyDisableAlarm(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string descriptionOld, string descriptionNew) {
			Hashtable h = new Hashtable() {
				{ "descriptionOld", descriptionOld},
				{ "descriptionNew", descriptionNew}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Disable_alarm" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Disable Alarm",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ModifyDisableAlarm",
				"Disabled alarm modified from '{descriptionOld}' to '{descriptionNew}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A disable alarm has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="description">User-entered description</param>
        public void DeleteDisableAlarm(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string description) {
			Hashtable h = new Hashtable() {
				{ "description", description}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Disable_alarm" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Disable Alarm",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"DeleteDisableAlarm",
				"Disabled alarm deleted: {description}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A suppress status has been created
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="description">User-entered description</param>
        public void AddSuppressStatus(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string description) {
			Hashtable h = new Hashtable() {
				{ "description", description}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Suppress_status" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Suppress Status",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AddSuppressStatus",
				"Ignore status added: {description}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// ignore status has been modified
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="descriptionOld">User-entered description</param>
        /// <param name="descriptionNew">User-entered description</param>
        public void ModifySuppressStatus(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string descriptionOld, string descriptionNew) {
			Hashtable h = new Hashtable() {
				{ "descriptionOld", descriptionOld},
				{ "descriptionNew", descriptionNew}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Suppress_status" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Suppress Status",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"ModifySuppressStatus",
				"Ignore status modified from '{descriptionOld}' to '{descriptionNew}'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// ignore status has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="description">User-entered description</param>
        public void DeleteSuppressStatus(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string description) {
			Hashtable h = new Hashtable() {
				{ "description", description}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Suppress_status" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Suppress Status",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"DeleteSuppressStatus",
				"Ignore status deleted: {description}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A sound has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void DeleteSound(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Sound" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Sound",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"DeleteSound",
				"Sound deleted",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A sound has been uploaded
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void UploadSound(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Sound" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Sound",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"UploadSound",
				"Sound uploaded",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A comment has been added to an alarm by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void EditAlarmCommentClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Edit_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Edit alarm",
				Status.closed,
				Severity.info,
				"EditAlarmCommentClient",
				"Alarm edited. Comment added",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// State on an Alarm was changed by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void EditAlarmStateClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Edit_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Edit alarm",
				Status.closed,
				Severity.info,
				"EditAlarmStateClient",
				"Alarm edited. State changed",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Priority on an Alarm was changed by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void EditAlarmPriorityClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Edit_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Edit alarm",
				Status.closed,
				Severity.info,
				"EditAlarmPriorityClient",
				"Alarm edited. Priority changed",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// AssignedTo a user on an Alarm was changed by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="assignedTo">Name of user the Alarm is now assigned to (or empty if changed to "Unassigned")</param>
        public void EditAlarmAssignedToClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string assignedTo) {
			Hashtable h = new Hashtable() {
				{ "assignedTo", assignedTo}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Edit_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Edit alarm",
				Status.closed,
				Severity.info,
				"EditAlarmAssignedToClient",
				"Alarm edited. Assigned to={assignedTo}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Category on an Alarm was changed by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="category">New category (a categry number (as string) or empty if removed)</param>
        public void EditAlarmCategoryClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string category) {
			Hashtable h = new Hashtable() {
				{ "category", category}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Edit_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Edit alarm",
				Status.closed,
				Severity.info,
				"EditAlarmCategoryClient",
				"Alarm edited. Category to={category}",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Alarm was acknowledged by a user
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void AcknowledgeAlarmClient(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Alarms" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Acknowledge_alarm" });
			m_LogClient.LogWrite(
				token,
				"Alarms",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"Alarms",
				"",
				"Audit",
				"Acknowledge alarm",
				Status.closed,
				Severity.info,
				"AcknowledgeAlarmClient",
				"Alarm acknowledged",
                "en-US",
				h,
				list);
		}

	}


	/// <summary>
	/// This class contains methods which apply to the Access Control group on the Access Control tab.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class AccessControl
    {

		private LogClient m_LogClient;

        /// <summary>
        /// Creates a new instance of the AccessControl class to use for logging related to group Access Control. 
        /// </summary>
        public AccessControl()
        {
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Creates a new instance of the AccessControl class to use for logging related to group Access Control
        /// with a given LogClient (Recommended for testability)
        /// </summary>
        /// <param name="logClient">The logClient to use for this instance</param>
        public AccessControl(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        public void SetServer(string server) {
			m_LogClient.SetServer(server);
		}

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        ///	<param name="cacheID">Unique ID used when caching the configuration. Must be the same as when generating the source files.</param>
        public void SetServer(string server, string cacheID) {
			m_LogClient.SetServer(server, cacheID);
		}

        ///	<summary>
        /// Sets the authentication mode (integrated Windows Authentication or Basic authentication).
        /// </summary>
        ///	<param name="authentication">What type of authentication to use.</param>
        public void SetAuthentication(Authentication authentication) {
			m_LogClient.SetAuthentication(authentication);
		}

        ///	<summary>
        /// When basic authentication is in use, username and password must be set for the logging to work.
        /// <para>This method is not required when using Windows Authentication</para>
        /// </summary>
        ///	<param name="username">Username to be used for basic authentication.</param>
        ///	<param name="password">Password to be used for basic authentication.</param>
        public void SetCredentials(string username, string password) {
			m_LogClient.SetCredentials(username, password);
		}

        ///	<summary>
        /// The user id of the windows user to trigger the log entry.
        /// <para>When using BasicAuthentication, set to empty string ("").</para>
        /// <para>When using Windows authentication while logging, set to System.Environment.UserDomainName.ToString() + @"\" + System.Environment.UserName</para>
        /// </summary>
        ///	<param name="userId">The user id of the windows user to trigger the log entry.</param>
        public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

        ///	<summary>
        /// Set info about where the user triggering the operations is located. Is a free string used to distinquish the locations.
        /// </summary>
        ///	<param name="userLocation">Info about where the user triggering the operations is located.</param>
        public void SetUserLocation(string userLocation) {
			m_LogClient.SetUserLocation(userLocation);
		}

        ///	<summary>
        /// The file queue path is the directory that is used for persistent queuing. 
        /// This is used for when the log server is offline.
        /// Log entries are held in a queue when the server is disconnected. The file queue
        /// is the physical location of that queue.
        /// </summary>
        ///	<param name="path">A directory where the log requests will be stored during offline periods</param>
        public void SetFileQueuePath(string path) {
			m_LogClient.SetFileQueuePath(path);
		}

        ///	<summary>
        /// Sets number of elements before attempting to flush to disk.
        /// Default value is 300 elements.
        /// </summary>
        /// <param name="flushSize">how many elements, the queue will keep before flushing to disk</param>
        public void SetFileQueueFlushSize(int flushSize) {
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

        ///	<summary>
        /// Sets in seconds: How often to attempt to flush elements to disk.
        /// Default value is 2 seconds.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Number of seconds.</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

        /// <summary>
        ///  Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        ///  in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        ///  which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

        /// <summary>
        /// Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        /// in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        /// which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

        ///	<summary>
		/// Trust all files currently in the logs' cache.
		/// <para>This is useful when logging much dynamic data (e.g. from plug-ins) that does not match any object.xml.</para>
		/// <para>If files are not trusted, the logging will only go to the hard coded access control node as only template variables are accepted.
		/// Besides normal security, there is a risk of bruch forcing if untrusted.</para>
        /// </summary>
        public void TrustCultureFiles() {
			m_LogClient.TrustCultureFiles();
		}

        /// <summary>
        /// Gets the version of the logging server.
        /// </summary>
        /// <param name="major">Major version of the server</param>
        /// <param name="minor">Minor version of the server</param>
        /// <param name="revision">Revision of the server</param>
        /// <returns>true if the version could be retrieved, false if not.</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        /// <summary>
        /// An Access Control system has been created
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="acName">Name of the Access Control system</param>
        public void AccessControlSystemCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string acName) {
			Hashtable h = new Hashtable() {
				{ "acName", acName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AccessControlSystemCreated",
				"Access control system '{acName}' created",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An Access Control system has been deleted
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="acName">Name of the Access Control system</param>
        public void AccessControlSystemDeleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string acName) {
			Hashtable h = new Hashtable() {
				{ "acName", acName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AccessControlSystemDeleted",
				"Access control system '{acName}' deleted",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// An Access Control system's configuration has been updated
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="acName">Name of the Access Control system</param>
        public void AccessControlSystemConfigurationUpdated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string acName) {
			Hashtable h = new Hashtable() {
				{ "acName", acName}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AccessControlSystemConfigurationUpdated",
				"Access control system '{acName}' configuration updated",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// Changes were made to the global settings for the Access Control system
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void AccessControlSystemGlobalSettings(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AccessControlSystemGlobalSettings",
				"Access control global settings changed",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// User-defined categories were updated
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        public void AccessControlSystemUserDefinedCategoriesUpdated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp) {
			Hashtable h = new Hashtable();
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"AccessControlSystemUserDefinedCategoriesUpdated",
				"User-defined categories updated",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// A command was executed on an instance of an Access Control System
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="acName">Name of the Access Control system</param>
        /// <param name="acCommand">The name of the command (as configured by the AC integration)</param>
        /// <param name="acInstance">The name of the instance</param>
        public void AccessControlCommandExecuted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string acName, string acCommand, string acInstance) {
			Hashtable h = new Hashtable() {
				{ "acName", acName},
				{ "acCommand", acCommand},
				{ "acInstance", acInstance}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Access_control" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Execute_command" });
			m_LogClient.LogWrite(
				token,
				"Access_control",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"AccessControl",
				"",
				"Audit",
				"Execute_command",
				Status.closed,
				Severity.info,
				"AccessControlCommandExecuted",
				"Access control system '{acName}' executed the command '{acCommand}' on instance '{acInstance}'",
                "en-US",
				h,
				list);
		}

	}


	/// <summary>
	/// This class contains methods which apply to the Event Retention group on the Rules and Events tab.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class EventRetention
    {

		private LogClient m_LogClient;

        /// <summary>
        /// Creates a new instance of the EventRetention class to use for logging related to group Event Retention. 
        /// </summary>
        public EventRetention()
        {
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Creates a new instance of the EventRetention class to use for logging related to group Event Retention
        /// with a given LogClient (Recommended for testability)
        /// </summary>
        /// <param name="logClient">The logClient to use for this instance</param>
        public EventRetention(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        public void SetServer(string server) {
			m_LogClient.SetServer(server);
		}

        ///	<summary>
        /// Sets the server location to be used when determining the configuration file currently in use. In most cases, this is the LogServer IP or host name and port, and should not be used.
        /// <para>This method is typically only used automatically by the LogServer in the output plugins.</para>
        /// </summary>
        ///	<param name="server">Must be a valid URI in the format: http://servername:47283/.</param>
        ///	<param name="cacheID">Unique ID used when caching the configuration. Must be the same as when generating the source files.</param>
        public void SetServer(string server, string cacheID) {
			m_LogClient.SetServer(server, cacheID);
		}

        ///	<summary>
        /// Sets the authentication mode (integrated Windows Authentication or Basic authentication).
        /// </summary>
        ///	<param name="authentication">What type of authentication to use.</param>
        public void SetAuthentication(Authentication authentication) {
			m_LogClient.SetAuthentication(authentication);
		}

        ///	<summary>
        /// When basic authentication is in use, username and password must be set for the logging to work.
        /// <para>This method is not required when using Windows Authentication</para>
        /// </summary>
        ///	<param name="username">Username to be used for basic authentication.</param>
        ///	<param name="password">Password to be used for basic authentication.</param>
        public void SetCredentials(string username, string password) {
			m_LogClient.SetCredentials(username, password);
		}

        ///	<summary>
        /// The user id of the windows user to trigger the log entry.
        /// <para>When using BasicAuthentication, set to empty string ("").</para>
        /// <para>When using Windows authentication while logging, set to System.Environment.UserDomainName.ToString() + @"\" + System.Environment.UserName</para>
        /// </summary>
        ///	<param name="userId">The user id of the windows user to trigger the log entry.</param>
        public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

        ///	<summary>
        /// Set info about where the user triggering the operations is located. Is a free string used to distinquish the locations.
        /// </summary>
        ///	<param name="userLocation">Info about where the user triggering the operations is located.</param>
        public void SetUserLocation(string userLocation) {
			m_LogClient.SetUserLocation(userLocation);
		}

        ///	<summary>
        /// The file queue path is the directory that is used for persistent queuing. 
        /// This is used for when the log server is offline.
        /// Log entries are held in a queue when the server is disconnected. The file queue
        /// is the physical location of that queue.
        /// </summary>
        ///	<param name="path">A directory where the log requests will be stored during offline periods</param>
        public void SetFileQueuePath(string path) {
			m_LogClient.SetFileQueuePath(path);
		}

        ///	<summary>
        /// Sets number of elements before attempting to flush to disk.
        /// Default value is 300 elements.
        /// </summary>
        /// <param name="flushSize">how many elements, the queue will keep before flushing to disk</param>
        public void SetFileQueueFlushSize(int flushSize) {
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

        ///	<summary>
        /// Sets in seconds: How often to attempt to flush elements to disk.
        /// Default value is 2 seconds.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Number of seconds.</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

        /// <summary>
        ///  Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        ///  in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        ///  which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

        /// <summary>
        /// Test-connection for the client to the web server for the logging service. Will also upload all culture configurations 
        /// in the directory specified (if any), which is useful for SCS modules to upload their .logmodel and .logmessages files 
        /// which are auto-generated by the LogService Interface Generator build task found in the visual studio extension.
        /// </summary>
        /// <param name="directory">The directory to upload log configuration files from.</param>
        /// <param name="recursive">If true, uploads all LogMessage and LogModel files in the given folder (including all subdirectories).
        /// If false, only the files specified in the directory parameter.</param>
        /// <param name="forceupload">if the server already has the configurations, it will not re-upload it (Note that it does so based on the file name only)
        /// Set to true to force the method to inform the logservice to re-parse the file. </param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns>True if all files were uploaded, false if communication error or not all succeeded</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

        /// <summary>Uploads a single culture file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="forceupload">if set to <c>true</c> [forceupload].</param>
        /// <param name="asynchronous">If true, be more optimistic about communication success and do the uploading on another thread.</param>
        /// <returns></returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

        ///	<summary>
		/// Trust all files currently in the logs' cache.
		/// <para>This is useful when logging much dynamic data (e.g. from plug-ins) that does not match any object.xml.</para>
		/// <para>If files are not trusted, the logging will only go to the hard coded access control node as only template variables are accepted.
		/// Besides normal security, there is a risk of bruch forcing if untrusted.</para>
        /// </summary>
        public void TrustCultureFiles() {
			m_LogClient.TrustCultureFiles();
		}

        /// <summary>
        /// Gets the version of the logging server.
        /// </summary>
        /// <param name="major">Major version of the server</param>
        /// <param name="minor">Minor version of the server</param>
        /// <param name="revision">Revision of the server</param>
        /// <returns>true if the version could be retrieved, false if not.</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        /// <summary>
        /// The retention time has been changed to follow the group configuration
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="groupOrType">The group or event type for which the retention is changed</param>
        public void RetentionChangedToFollowGroup(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string groupOrType) {
			Hashtable h = new Hashtable() {
				{ "groupOrType", groupOrType}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Event_retention" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Event_retention",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"EventRetention",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"RetentionChangedToFollowGroup",
				"Event retention time for '{groupOrType}' changed to 'Follow group'",
                "en-US",
				h,
				list);
		}


        /// <summary>
        /// The retention time has been changed
        /// </summary>
        /// <param name="token">Security token from Core Logon - required to generate event</param>
        /// <param name="objId">Id of object that verb is being generated for (if available)</param>
        /// <param name="objName">Name of object that verb is being generated for (if available)</param>
        /// <param name="objLocationId">Location where verb is being generated for (if available)</param>
        /// <param name="objLocationName">Name of the location where source of verb is (if available)</param>
        /// <param name="timestamp">Point in time when the verb occurred</param>
        /// <param name="groupOrType">The group or event type for which the retention is changed</param>
        /// <param name="days">Number of days</param>
        public void RetentionChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string groupOrType, string days) {
			Hashtable h = new Hashtable() {
				{ "groupOrType", groupOrType},
				{ "days", days}
			};
			List<LogMessageUserField> list = new List<LogMessageUserField>();
			list.Add(new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId });
			list.Add(new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName });
			list.Add(new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName });
			list.Add(new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" });
			list.Add(new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Event_retention" });
			list.Add(new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" });
			m_LogClient.LogWrite(
				token,
				"Event_retention",
				objId,
				objName,
				objLocationId,
				objLocationName,
				timestamp,
				"13.1.0",
				"EventServer",
				"EventRetention",
				"",
				"Audit",
				"Management",
				Status.closed,
				Severity.info,
				"RetentionChanged",
				"Event retention time for '{groupOrType}' changed to '{days}'",
                "en-US",
				h,
				list);
		}

	}
	}
}
