using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.LogServer.Communication;
using System.CodeDom.Compiler;

namespace VideoOS.Log.LPRServiceenUS
{
	// Enums
	#region Enums

	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public enum uecategory
	{
		LPRList		// LPR List
		,LPRSearch		// LPR Search
	};

	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public enum uegroup
	{
		Audit		// Audit
	};

	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public enum ueListType
	{
		Edit_LPR_license_plate_list		// Edit LPR license plate list
		,Search_LPR_events		// Search LPR events
	};

	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public enum ueResourceType
	{
		LPR		// LPR Resource
	};

	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public enum ueSourceType
	{
		LPRService		// LPR Server service
		,LPRClient		// LPR Smart Client plug-in
	};

	#endregion


	
	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public class LPRService
	{
		private LogClient m_LogClient;

		#region Constructors
		public LPRService()
		{
			m_LogClient = new LogClient("en-US");
		}

		public LPRService(LogClient logClient)
		{
			m_LogClient = logClient;
		}
		#endregion  // Constructors

		/// <summary>
		/// Assign server by network DNS hostname or IP adress
		/// </summary>
		/// <param name="server">server address/hostname</param>
		public void SetServer(string server)
		{
			m_LogClient.SetServer(server);
		}
		/// <summary>
		/// Assign server by network DNS hostname or IP adress
		/// </summary>
		/// <param name="server">server address/hostname</param>
		/// <param name="cacheID">cache - result is saved with the provided cacheID</param>
		public void SetServer(string server, string cacheID)
		{
			m_LogClient.SetServer(server, cacheID);
		}

		/// <summary>
		/// Authentication convenience method
		/// </summary>
		/// <param name="authentication">authentication to use for this session</param>
		public void SetAuthentication(Authentication authentication)
		{
			m_LogClient.SetAuthentication(authentication);
		}

		/// <summary>
		/// username/password credentials
		/// </summary>
		/// <param name="username">username</param>
		/// <param name="password">password</param>
		public void SetCredentials(string username, string password)
		{
			m_LogClient.SetCredentials(username, password);
		}

		/// <summary>
		/// Task Id of task reading/writing 
		/// </summary>
		public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}
		/// <summary>
		/// Location tag of task reading/writing 
		/// </summary>
		public void SetUserLocation(string userLocation)
		{
			m_LogClient.SetUserLocation(userLocation);
		}

		/// <summary>
		/// Indicate where on disk log should cache log messages.
		/// </summary>
		public void SetFileQueuePath(string path)
		{
			m_LogClient.SetFileQueuePath(path);
		}
		/// <summary>
		/// Maximum cached log message size, value is in MB
		/// </summary>
		public void SetFileQueueFlushSize(int flushSize)
		{
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}
		/// <summary>
		/// Number of seconds that client will 'flush' cached messages to log server
		/// </summary>
		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

		/// <summary>
		/// Upload culture specific files from directory to server. 
		/// </summary>
		/// <param name="directory">containing culture files</param>
		/// <param name="recursive">search and apply files in sub-directories</param>
		/// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}
		/// <summary>
		/// Upload culture specific files from directory to server. 
		/// </summary>
		/// <param name="directory">containing culture files</param>
		/// <param name="recursive">search and apply files in sub-directories</param>
		/// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
		/// <param name="asynchronous">upload asynchronously</param>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}
		/// <summary>
		/// Upload culture specific file to server.
		/// </summary>
		/// <param name="file">.txt file containing specialized log messages</param>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}
		/// <summary>
		/// Upload culture specific file to server.
		/// </summary>
		/// <param name="file">.txt file containing specialized log messages</param>
		/// <param name="asynchronous">upload asynchronously</param>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}
		/// <summary>
		/// Indicate that uploaded culture files can be trusted.
		/// </summary>
		public void TrustCultureFiles()
		{
			m_LogClient.TrustCultureFiles();
		}

		/// <summary>
		/// Version of logservice connected to.
		/// </summary>
		/// <param name="major">Major version</param>
		/// <param name="minor">Minor version</param>
		/// <param name="revision">Build or revision</param>
		public bool GetServerVersion(out int major, out int minor, out int revision)
		{
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

        [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
		public class Service
		{
            #region message wrappers
			/// <summary>
			/// The LPR Server service has started.;Message Id='ServiceStarted';Message Type='Service';Expected variables:;
			/// </summary>
			public void ServiceStarted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				Hashtable vars = new Hashtable();

				List<LogMessageUserField> fields = new List<LogMessageUserField>();

				LogMessageUserField lmuf01;
				lmuf01.FieldName = "SourceType";
				lmuf01.Type = "enum";
				lmuf01.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(lmuf01);
				LogMessageUserField lmuf02;
				lmuf02.FieldName = "EventType";
				lmuf02.Type = "string";
				lmuf02.Value = EventType;
				fields.Add(lmuf02);

				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14", "LPRService", "Service", "", 
				 "System", "", Status.On, Severity.Info, "ServiceStarted", "The LPR Server service has started.", "en-US", vars, fields);
			}
			/// <summary>
			/// The LPR Server service has stopped.;Message Id='ServiceStopped';Message Type='Service';Expected variables:;
			/// </summary>
			public void ServiceStopped(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				Hashtable vars = new Hashtable();

				List<LogMessageUserField> fields = new List<LogMessageUserField>();

				LogMessageUserField lmuf01;
				lmuf01.FieldName = "SourceType";
				lmuf01.Type = "enum";
				lmuf01.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(lmuf01);
				LogMessageUserField lmuf02;
				lmuf02.FieldName = "EventType";
				lmuf02.Type = "string";
				lmuf02.Value = EventType;
				fields.Add(lmuf02);

				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14", "LPRService", "Service", "", 
				 "System", "", Status.On, Severity.Info, "ServiceStopped", "The LPR Server service has stopped.", "en-US", vars, fields);
			}
			/// <summary>
			/// The LPR camera state has been changed to 'OK'.;Message Id='VideoSourceStateChangedToOK';Message Type='Service';Expected variables:;
			/// </summary>
			public void VideoSourceStateChangedToOK(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				Hashtable vars = new Hashtable();

				List<LogMessageUserField> fields = new List<LogMessageUserField>();

				LogMessageUserField lmuf01;
				lmuf01.FieldName = "SourceType";
				lmuf01.Type = "enum";
				lmuf01.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(lmuf01);
				LogMessageUserField lmuf02;
				lmuf02.FieldName = "EventType";
				lmuf02.Type = "string";
				lmuf02.Value = EventType;
				fields.Add(lmuf02);

				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14", "LPRService", "Service", "", 
				 "System", "", Status.On, Severity.Info, "VideoSourceStateChangedToOK", "The LPR camera state has been changed to 'OK'.", "en-US", vars, fields);
			}
			/// <summary>
			/// The LPR camera state has been changed to 'Warning'.;Message Id='VideoSourceStateChangedToWarning';Message Type='Service';Expected variables:;
			/// </summary>
			public void VideoSourceStateChangedToWarning(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				Hashtable vars = new Hashtable();

				List<LogMessageUserField> fields = new List<LogMessageUserField>();

				LogMessageUserField lmuf01;
				lmuf01.FieldName = "SourceType";
				lmuf01.Type = "enum";
				lmuf01.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(lmuf01);
				LogMessageUserField lmuf02;
				lmuf02.FieldName = "EventType";
				lmuf02.Type = "string";
				lmuf02.Value = EventType;
				fields.Add(lmuf02);

				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14", "LPRService", "Service", "", 
				 "System", "", Status.On, Severity.Info, "VideoSourceStateChangedToWarning", "The LPR camera state has been changed to 'Warning'.", "en-US", vars, fields);
			}
			/// <summary>
			/// The LPR camera state has been changed to 'Error'.;Message Id='VideoSourceStateChangedToError';Message Type='Service';Expected variables:;
			/// </summary>
			public void VideoSourceStateChangedToError(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				Hashtable vars = new Hashtable();

				List<LogMessageUserField> fields = new List<LogMessageUserField>();

				LogMessageUserField lmuf01;
				lmuf01.FieldName = "SourceType";
				lmuf01.Type = "enum";
				lmuf01.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(lmuf01);
				LogMessageUserField lmuf02;
				lmuf02.FieldName = "EventType";
				lmuf02.Type = "string";
				lmuf02.Value = EventType;
				fields.Add(lmuf02);

				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14", "LPRService", "Service", "", 
				 "System", "", Status.On, Severity.Info, "VideoSourceStateChangedToError", "The LPR camera state has been changed to 'Error'.", "en-US", vars, fields);
			}
			#endregion
			private LogClient m_LogClient;

			public Service()
			{
				m_LogClient = new LogClient("en-US");
			}

			public Service(LogClient logClient)
			{
				m_LogClient = logClient;
			}
			/// <summary>
			/// Assign server by network DNS hostname or IP adress
			/// </summary>
			/// <param name="server">server address/hostname</param>
			public void SetServer(string server)
			{
				m_LogClient.SetServer(server);
			}
			/// <summary>
			/// Assign server by network DNS hostname or IP adress
			/// </summary>
			/// <param name="server">server address/hostname</param>
			/// <param name="cacheID">cache - result is saved with the provided cacheID</param>
			public void SetServer(string server, string cacheID)
			{
				m_LogClient.SetServer(server, cacheID);
			}

			/// <summary>
			/// Authentication convenience method
			/// </summary>
			/// <param name="authentication">authentication to use for this session</param>
			public void SetAuthentication(Authentication authentication)
			{
				m_LogClient.SetAuthentication(authentication);
			}

			/// <summary>
			/// username/password credentials
			/// </summary>
			/// <param name="username">username</param>
			/// <param name="password">password</param>
			public void SetCredentials(string username, string password)
			{
				m_LogClient.SetCredentials(username, password);
			}


			/// <summary>
			/// Task Id of task reading/writing 
			/// </summary>
			public void SetUserId(string userId)
			{
				m_LogClient.SetUserId(userId);
			}
			/// <summary>
			/// Location tag of task reading/writing 
			/// </summary>
			public void SetUserLocation(string userLocation)
			{
				m_LogClient.SetUserLocation(userLocation);
			}

			/// <summary>
			/// Indicate where on disk log should cache log messages.
			/// </summary>
			public void SetFileQueuePath(string path)
			{
				m_LogClient.SetFileQueuePath(path);
			}
			/// <summary>
			/// Maximum cached log message size, value is in MB
			/// </summary>
			public void SetFileQueueFlushSize(int flushSize)
			{
				m_LogClient.SetFileQueueFlushSize(flushSize);
			}
			/// <summary>
			/// Number of seconds that client will 'flush' cached messages to log server
			/// </summary>
			public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
			{
				m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
			}

			/// <summary>
			/// Upload culture specific files from directory to server. 
			/// </summary>
			/// <param name="directory">containing culture files</param>
			/// <param name="recursive">search and apply files in sub-directories</param>
			/// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
			}
			/// <summary>
			/// Upload culture specific files from directory to server. 
			/// </summary>
			/// <param name="directory">containing culture files</param>
			/// <param name="recursive">search and apply files in sub-directories</param>
			/// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
			/// <param name="asynchronous">upload asynchronously</param>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
			}
			/// <summary>
			/// Upload culture specific file to server.
			/// </summary>
			/// <param name="file">.txt file containing specialized log messages</param>
			public bool UploadCultureFile(string file, bool forceupload)
			{
				return m_LogClient.UploadCultureFile(file, forceupload);
			}
			/// <summary>
			/// Upload culture specific file to server.
			/// </summary>
			/// <param name="file">.txt file containing specialized log messages</param>
			/// <param name="asynchronous">upload asynchronously</param>
			public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
			}
			/// <summary>
			/// Indicate that uploaded culture files can be trusted.
			/// </summary>
			public void TrustCultureFiles()
			{
				m_LogClient.TrustCultureFiles();
			}


			/// <summary>
			/// Version of logservice connected to.
			/// </summary>
			/// <param name="major">Major version</param>
			/// <param name="minor">Minor version</param>
			/// <param name="revision">Build or revision</param>
			public bool GetServerVersion(out int major, out int minor, out int revision)
			{
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}
        }

	}

}

namespace VideoOS.Log.LPRServiceenUS
{
	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public class Legacy
	{
		private LogClient m_LogClient;

		#region Constructors
		public Legacy()
		{
			m_LogClient = new LogClient("en-US");
		}

		public Legacy(LogClient logClient)
		{
			m_LogClient = logClient;
		}

        #endregion  // Constructors

		/// <summary>
		/// Assign server by network DNS hostname or IP adress
		/// </summary>
		/// <param name="server">server address/hostname</param>
		public void SetServer(string server)
		{
			m_LogClient.SetServer(server);
		}
		/// <summary>
		/// Assign server by network DNS hostname or IP adress
		/// </summary>
		/// <param name="server">server address/hostname</param>
		/// <param name="cacheID">cache - result is saved with the provided cacheID</param>
		public void SetServer(string server, string cacheID)
		{
			m_LogClient.SetServer(server, cacheID);
		}


		/// <summary>
		/// Authentication convenience method
		/// </summary>
		/// <param name="authentication">authentication to use for this session</param>
		public void SetAuthentication(Authentication authentication)
		{
			m_LogClient.SetAuthentication(authentication);
		}

		/// <summary>
		/// username/password credentials
		/// </summary>
		/// <param name="username">username</param>
		/// <param name="password">password</param>
		public void SetCredentials(string username, string password)
		{
			m_LogClient.SetCredentials(username, password);
		}


		/// <summary>
		/// Task Id of task reading/writing 
		/// </summary>
		public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}
		/// <summary>
		/// Location tag of task reading/writing 
		/// </summary>
		public void SetUserLocation(string userLocation)
		{
			m_LogClient.SetUserLocation(userLocation);
		}


 		/// <summary>
 		/// Indicate where on disk log should cache log messages.
 		/// </summary>
		public void SetFileQueuePath(string path)
		{
			m_LogClient.SetFileQueuePath(path);
		}
 		/// <summary>
 		/// Maximum cached log message size, value is in MB
 		/// </summary>
		public void SetFileQueueFlushSize(int flushSize)
		{
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}
		/// <summary>
		/// Number of seconds that client will 'flush' cached messages to log server
		/// </summary>
		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}




        /// <summary>
        /// Upload culture specific files from directory to server. 
        /// </summary>
        /// <param name="directory">containing culture files</param>
        /// <param name="recursive">search and apply files in sub-directories</param>
        /// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}
        /// <summary>
        /// Upload culture specific files from directory to server. 
        /// </summary>
        /// <param name="directory">containing culture files</param>
        /// <param name="recursive">search and apply files in sub-directories</param>
        /// <param name="forceupload">indicate 'policy' to apply when file on server is newer than file being uploaded</param>
        /// <param name="asynchronous">upload asynchronously</param>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}
        /// <summary>
        /// Upload culture specific file to server.
        /// </summary>
        /// <param name="file">.txt file containing specialized log messages</param>
        public bool UploadCultureFile(string file, bool forceupload)
        {
			return m_LogClient.UploadCultureFile(file, forceupload);
		}
        /// <summary>
        /// Upload culture specific file to server.
        /// </summary>
        /// <param name="file">.txt file containing specialized log messages</param>
        /// <param name="asynchronous">upload asynchronously</param>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}
        /// <summary>
        /// Indicate that uploaded culture files can be trusted.
        /// </summary>
        public void TrustCultureFiles()
        {
			m_LogClient.TrustCultureFiles();
		}


        /// <summary>
        /// Version of logservice connected to.
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="revision">Build or revision</param>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}


        #region Internal functions
        //arguments supplied for message did not match definition. This may be intentional if a mismatch has been decided.
        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName,
            DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
			{
				ArrayList expected = GetMessageVariables(Id);
				if (vars.Count == expected.Count)
				{
					bool hasAll = true;
					IEnumerator ienum = expected.GetEnumerator();
					while (ienum.MoveNext())
					{
						if (!(vars.ContainsKey(ienum)))
						{
							hasAll = false;
							break;
						}
					}
					if (hasAll)
						return;
				}

				Hashtable lvars = new Hashtable();
				string msg = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";
				if (vars.Count > 0)
					msg = msg + "supplied variables are : <" + FormatVars(vars) + ">";
				if (expected.Count > 0)
					msg = msg + " expected variables are : <" + expected.ToString() + ">";
				else
					msg = msg + " but no variables was expected.";
				lvars.Add("legacy", msg);

				m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "",
				"", "", "", Status.Off, Severity.Info, "", "{legacy}", "en-US", lvars, fields);
			}
		}

		/// <summary>
		/// Write an unknown message as is to the log server
		/// </summary>
		/// <param name="Id">Id of message </param>
		/// <param name="vars">variables that will be written directly into log message. </param>
		public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName,
		DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);
			Hashtable lvars = new Hashtable();

			string msg = "Unknown message - legacy id = '" + Id + "' values are : " + FormatVars(vars);
			lvars.Add("legacy", msg);

			m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "",
			"", "", "", Status.Off, Severity.Info, "", "{legacy}", "en-US", lvars, fields);
		}

		private static string FormatVars(Hashtable vars)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (DictionaryEntry de in vars)
				sb.Append(de.Key).Append('=').Append(de.Value).Append("; ");
			return sb.ToString();
		}

		// No variables are defined for legacy messages
		public ArrayList GetMessageVariables(string Id)
		{
			return new ArrayList();
		}
		
		#endregion
	}

}
