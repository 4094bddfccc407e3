using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Log.LPRService_en_US
{
	/// <summary>
	/// Outer wrapper for client audit logging. Plate list and search events are raised through the
	/// nested Client class.
	/// </summary>
	public class LPRClient 
	{
		/// <summary>
		/// Client holds its own field. Configuration made here reaches it only when both share one
		/// LogClient.
		/// </summary>
		LogClient m_LogClient;

		public LPRClient()
		{
			// Creates a private en-US client that is not shared with any nested Client.
			m_LogClient = new LogClient("en-US");
		}

		/// <summary>
		/// Pass the same LogClient to Client so that settings made once apply to both.
		/// </summary>
		public LPRClient(LogClient logClient)
		{
			m_LogClient = logClient;
		}

		#region Converted methods

		/// <summary>
		/// Set the server on which the messages will be sent and from which the names of event source types, categories and messages will be fetched.
		/// </summary>
		/// <param name="server">the server. If null the local machine is assumed</param>
		public void SetServer(string server)
		{
			// Null means the local machine.
			m_LogClient.SetServer(server);
		}

		/// <summary>
		/// Set the server on which the messages will be sent and from which the names of event source types, categories and messages will be fetched.
		/// </summary>
		/// <param name="server">the server. If null the local machine is assumed.</param>
		/// <param name="cacheID">The ID under which this logdata is cached with the server. Use this to find the cached data if you are asking this group of clients for which events have be received. Null is a valid cacheID.</param>
		public void SetServer(string server, string cacheID)
		{
			m_LogClient.SetServer(server, cacheID);
		}

		/// <summary>
		/// Sets the authentication used when communicating with the server.
		/// </summary>
		/// <param name="authentication">The authentication to use</param>
		public void SetAuthentication(Authentication authentication)
		{
			m_LogClient.SetAuthentication(authentication);
		}

		/// <summary>
		/// Sets the credentials used when communicating with the server.
		/// </summary>
		/// <param name="username">The user name</param>
		/// <param name="password">The password</param>
		public void SetCredentials(string username, string password)
		{
			m_LogClient.SetCredentials(username, password);
		}

		/// <summary>
		/// Sets the user id attached to the log messages.
		/// </summary>
		/// <param name="userId">The user id</param>
		public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

		/// <summary>
		/// Sets the user location attached to the log messages.
		/// </summary>
		/// <param name="userLocation">The user location</param>
		public void SetUserLocation(string userLocation)
		{
			m_LogClient.SetUserLocation(userLocation);
		}

		/// <summary>
		/// Sets the path of the FileQueue.
		/// </summary>
		/// <param name="path">The path of the FileQueue</param>
		public void SetFileQueuePath(string path)
		{
			m_LogClient.SetFileQueuePath(path);
		}

		/// <summary>
		/// Sets the FileQueue flush size (how many records to accombulate before writing to disk). May decrease log data in the simplest of crash scenarios
		/// </summary>
		/// <param name="flushSize">The parameter has default value of 1 to ensure that information is stored in the safest possible manner. Increasing the number gives greater performance and risk of loosing data if for instance the Windows service is stopped via the stop button or powial rebooted.</param>
		public void SetFileQueueFlushSize(int flushSize)
		{
			// Larger sizes trade durability for speed. Records not yet written are lost on an
			// abrupt stop.
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

		/// <summary>
		/// Sets the FileQueue flush timeout
		/// </summary>
		/// <param name="flushTimeoutInSeconds">Sets the upper time limit for uploading an element from the queue (in seconds)</param>
		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			// The value is in seconds and is not range checked.
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

		/// <summary>
		/// Tries to upload culture files to the SDU server based on the AutoUplod flag in the files. Synchronous operation.
		/// </summary>
		/// <param name="directory">The path to the directory containing the culture xml files</param>
		/// <param name="recursive">Performs a recursive search in the supplied directory for any culture xml files</param>
		/// <param name="forceupload">Uploads the culture xml files to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the files</param>
		/// <returns>True of the operation succeeds - note that this could also return true, if the connection to the server cannot be established</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

		/// <summary>
		/// Tries to upload culture files to the SDU server based on the AutoUplod flag in the files.
		/// </summary>
		/// <param name="directory">The path to the directory containing the culture xml files</param>
		/// <param name="recursive">Performs a recursive search in the supplied directory for any culture xml files</param>
		/// <param name="forceupload">Uploads the culture xml files to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the files</param>
		/// <param name="asynchronous">Indicates whether the operation should be performed asynchronous</param>
		/// <returns>True of the operation succeeds, if performed as a synchronous operation otherwise returns false - note that this could also return true (when synchronous is set to true), if the connection to the server cannot be established</returns>
		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			// Returns false in asynchronous mode, whatever the later result.
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

		/// <summary>
		/// Tries to upload the culture file provided to the SDU server based on the AutoUplod flag in the file.
		/// </summary>
		/// <param name="file">The path and filename of the culture xml file to be trusted</param>
		/// <param name="forceupload">Uploads the culture xml file to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the file</param>
		/// <returns>True of the operation succeeds - note that this could also return true, if the connection to the server cannot be established</returns>
		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

		/// <summary>
		/// Tries to upload the culture file provided to the SDU server based on the AutoUplod flag in the file.
		/// </summary>
		/// <param name="file">The path and filename of the culture xml file to be trusted</param>
		/// <param name="forceupload">Uploads the culture xml file to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the file</param>
		/// <param name="asynchronous">Indicates whether the operation should be performed asynchronous</param>
		/// <returns>True of the operation succeeds, if performed as a synchronous operation otherwise returns false - note that this could also return true (when synchronous is set to true), if the connection to the server cannot be established</returns>
		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

		/// <summary>
		/// Trust culture files provided to the SDU server. This can be used to quarantee, that a service runs despite the fact that the culture xml files aren't uploaded to the SDU server
		/// </summary>
		public void TrustCultureFiles()
		{
			m_LogClient.TrustCultureFiles();
		}

		/// <summary>
		/// If the server has received cultures (i.e. a client has asked it for log data earlier), 
		/// then it stores the data locally and provides it when requested. This can speed up the time before 
		/// which log data can be displayed. The ServerVersion information can be used to check, if the 
		/// localization functionality is even available on the server, as this was added as a part of MeltaLio 4.5/1.8. 
		/// This method is part of the far extended or internal client functionality.
		/// </summary>
		/// <param name="major">The major version</param>
		/// <param name="minor">The minor version</param>
		/// <param name="revision">The revision</param>
		/// <returns>true if version could be fetched. False otherwise. It may fail if communication hasn't been completed with the server yet wheen this method is executed</returns>
		public bool GetServerVersion(out int major, out int minor, out int revision)
		{
			// A false return can mean that server communication is still pending.
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

		/// <summary>
		/// This is a general pool of messages independent of any data source all messages sent to the server are stored here if any fitting subcategories have not been defined
		/// </summary>
		public class Client 
		{
			/// <summary>
			/// All audit event methods write through this field.
			/// </summary>
			LogClient m_LogClient;

			public Client()
			{
				// A default instance needs its own server and credential setup before events reach
				// the intended server.
				m_LogClient = new LogClient("en-US");
			}

			/// <summary>
			/// Sharing the outer wrapper's client keeps the configuration in one place.
			/// </summary>
			public Client(LogClient logClient)
			{
				m_LogClient = logClient;
			}

			#region Converted methods

			/// <summary>
			/// Set the server on which the messages will be sent and from which the names of event source types, categories and messages will be fetched.
			/// </summary>
			/// <param name="server">the server. If null the local machine is assumed</param>
			public void SetServer(string server)
			{
				// Forwarded unchanged to LogClient.
				m_LogClient.SetServer(server);
			}

			/// <summary>
			/// Set the server on which the messages will be sent and from which the names of event source types, categories and messages will be fetched.
			/// </summary>
			/// <param name="server">the server. If null the local machine is assumed.</param>
			/// <param name="cacheID">The ID under which this logdata is cached with the server. Use this to find the cached data if you are asking this group of clients for which events have be received. Null is a valid cacheID.</param>
			public void SetServer(string server, string cacheID)
			{
				m_LogClient.SetServer(server, cacheID);
			}

			/// <summary>
			/// Sets the authentication used when communicating with the server.
			/// </summary>
			/// <param name="authentication">The authentication to use</param>
			public void SetAuthentication(Authentication authentication)
			{
				m_LogClient.SetAuthentication(authentication);
			}

			/// <summary>
			/// Sets the credentials used when communicating with the server.
			/// </summary>
			/// <param name="username">The user name</param>
			/// <param name="password">The password</param>
			public void SetCredentials(string username, string password)
			{
				m_LogClient.SetCredentials(username, password);
			}

			/// <summary>
			/// Sets the user id attached to the log messages.
			/// </summary>
			/// <param name="userId">The user id</param>
			public void SetUserId(string userId)
			{
				m_LogClient.SetUserId(userId);
			}

			/// <summary>
			/// Sets the user location attached to the log messages.
			/// </summary>
			/// <param name="userLocation">The user location</param>
			public void SetUserLocation(string userLocation)
			{
				m_LogClient.SetUserLocation(userLocation);
			}

			/// <summary>
			/// Sets the path of the FileQueue.
			/// </summary>
			/// <param name="path">The path of the FileQueue</param>
			public void SetFileQueuePath(string path)
			{
				m_LogClient.SetFileQueuePath(path);
			}

			/// <summary>
			/// Sets the FileQueue flush size (how many records to accombulate before writing to disk). May decrease log data in the simplest of crash scenarios
			/// </summary>
			/// <param name="flushSize">The parameter has default value of 1 to ensure that information is stored in the safest possible manner. Increasing the number gives greater performance and risk of loosing data if for instance the Windows service is stopped via the stop button or powial rebooted.</param>
			public void SetFileQueueFlushSize(int flushSize)
			{
				// The flush size is forwarded unchecked.
				m_LogClient.SetFileQueueFlushSize(flushSize);
			}

			/// <summary>
			/// Sets the FileQueue flush timeout
			/// </summary>
			/// <param name="flushTimeoutInSeconds">Sets the upper time limit for uploading an element from the queue (in seconds)</param>
			public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
			{
				// The timeout is in seconds and is forwarded unchecked.
				m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
			}

			/// <summary>
			/// Tries to upload culture files to the SDU server based on the AutoUplod flag in the files. Synchronous operation.
			/// </summary>
			/// <param name="directory">The path to the directory containing the culture xml files</param>
			/// <param name="recursive">Performs a recursive search in the supplied directory for any culture xml files</param>
			/// <param name="forceupload">Uploads the culture xml files to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the files</param>
			/// <returns>True of the operation succeeds - note that this could also return true, if the connection to the server cannot be established</returns>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
			}

			/// <summary>
			/// Tries to upload culture files to the SDU server based on the AutoUplod flag in the files.
			/// </summary>
			/// <param name="directory">The path to the directory containing the culture xml files</param>
			/// <param name="recursive">Performs a recursive search in the supplied directory for any culture xml files</param>
			/// <param name="forceupload">Uploads the culture xml files to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the files</param>
			/// <param name="asynchronous">Indicates whether the operation should be performed asynchronous</param>
			/// <returns>True of the operation succeeds, if performed as a synchronous operation otherwise returns false - note that this could also return true (when synchronous is set to true), if the connection to the server cannot be established</returns>
			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
			{
				// The result is false when asynchronous is set.
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
			}

			/// <summary>
			/// Tries to upload the culture file provided to the SDU server based on the AutoUplod flag in the file.
			/// </summary>
			/// <param name="file">The path and filename of the culture xml file to be trusted</param>
			/// <param name="forceupload">Uploads the culture xml file to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the file</param>
			/// <returns>True of the operation succeeds - note that this could also return true, if the connection to the server cannot be established</returns>
			public bool UploadCultureFile(string file, bool forceupload)
			{
				return m_LogClient.UploadCultureFile(file, forceupload);
			}

			/// <summary>
			/// Tries to upload the culture file provided to the SDU server based on the AutoUplod flag in the file.
			/// </summary>
			/// <param name="file">The path and filename of the culture xml file to be trusted</param>
			/// <param name="forceupload">Uploads the culture xml file to the server even though the files are marked as not allowed for upload by the AutoUpload flag in the file</param>
			/// <param name="asynchronous">Indicates whether the operation should be performed asynchronous</param>
			/// <returns>True of the operation succeeds, if performed as a synchronous operation otherwise returns false - note that this could also return true (when synchronous is set to true), if the connection to the server cannot be established</returns>
			public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
			}

			/// <summary>
			/// Trust culture files provided to the SDU server. This can be used to quarantee, that a service runs despite the fact that the culture xml files aren't uploaded to the SDU server
			/// </summary>
			public void TrustCultureFiles()
			{
				m_LogClient.TrustCultureFiles();
			}

			/// <summary>
			/// If the server has received cultures (i.e. a client has asked it for log data earlier), 
			/// then it stores the data locally and provides it when requested. This can speed up the time before 
			/// which log data can be displayed. The ServerVersion information can be used to check, if the 
			/// localization functionality is even available on the server, as this was added as a part of MeltaLio 4.5/1.8. 
			/// This method is part of the far extended or internal client functionality.
			/// </summary>
			/// <param name="major">The major version</param>
			/// <param name="minor">The minor version</param>
			/// <param name="revision">The revision</param>
			/// <returns>true if version could be fetched. False otherwise. It may fail if communication hasn't been completed with the server yet wheen this method is executed</returns>
			public bool GetServerVersion(out int major, out int minor, out int revision)
			{
				// A false return can mean that server communication has not completed yet.
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}

			#region LPR license plate list category events

			/// <summary>
			/// MessageId is LPRListsAdd
			/// ObjectState - Message = "License plate: {plateName} added to LPR license plate list: {listName}."
			/// </summary>
			public void LPRListsAdd(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName)
			{
				// The extras keys must match the {plateName} and {listName} placeholders in the
				// message text. Hashtable.Add would throw on a repeated key.
				Hashtable extras = new Hashtable();
				// A null plate name is accepted here, because Hashtable allows null values but not
				// null keys.
				extras.Add("plateName", plateName);
				extras.Add("listName", listName);
				
				// The field order is SourceType then ListType. LPREventSearch appends two more
				// fields after these.
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// Enum.GetName gives null for an undefined SourceType.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "ListType";
				field1.Type = "enum";
				// ListType is taken from the caller. It is not fixed to the category this method
				// writes.
				field1.Value = Enum.GetName(typeof(ueListType), ListType);
				fields.Add(field1);

				// The category passed is the literal "Edit_LPR_license_plate_list", independent of
				// the ListType argument.
				m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRClient", "Client", "", "Audit", "Edit_LPR_license_plate_list", Status.Manual, Severity.Info, "LPRListsAdd", "License plate: {plateName} added to LPR license plate list: {listName}.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is LPRListsDelete
			/// ObjectState - Message = "License plate: {plateName} deleted from LPR license plate list: {listName}."
			/// </summary>
			public void LPRListsDelete(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName)
			{
				// The extras keys feed the {plateName} and {listName} placeholders in the text.
				Hashtable extras = new Hashtable();
				extras.Add("plateName", plateName);
				extras.Add("listName", listName);
				
				// The fields match LPRListsAdd exactly. Only the message id and text differ.
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// An undefined enum value is sent as null.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "ListType";
				field1.Type = "enum";
				// ListType is sent as the caller gave it.
				field1.Value = Enum.GetName(typeof(ueListType), ListType);
				fields.Add(field1);

				// The write uses the same literals as LPRListsAdd apart from the id and the text.
				m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRClient", "Client", "", "Audit", "Edit_LPR_license_plate_list", Status.Manual, Severity.Info, "LPRListsDelete", "License plate: {plateName} deleted from LPR license plate list: {listName}.", "en-US", extras, fields);
			}
			#endregion LPR license plate list category events

			#region LPR search event category event

			/// <summary>
			/// MessageId is LPRListsSearch
			/// ObjectState - Message = "Searched license plate: {plateName} in LPR license plate list: {listName}."
			/// </summary>
			public void LPRListsSearch(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName)
			{
				// The placeholder keys are the same as for add and delete.
				Hashtable extras = new Hashtable();
				extras.Add("plateName", plateName);
				extras.Add("listName", listName);
				
				// The same two fields are sent as for the list edit events.
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// Enum.GetName returns null when the value is undefined.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "ListType";
				field1.Type = "enum";
				// The ListType field reflects the caller's argument. The category below does not.
				field1.Value = Enum.GetName(typeof(ueListType), ListType);
				fields.Add(field1);

				// This search is still filed under the "LPR license plate list" source and the
				// list edit category, not under "LPRSearch".
				m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRClient", "Client", "", "Audit", "Edit_LPR_license_plate_list", Status.Manual, Severity.Info, "LPRListsSearch", "Searched license plate: {plateName} in LPR license plate list: {listName}.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is LPREventSearch
			/// ObjectState - Message = "Searched license plate event with filter: {searchFilter}."
			/// </summary>
			public void LPREventSearch(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string searchFilter)
			{
				// The only placeholder is {searchFilter}. The filter text goes into the message
				// unchanged.
				Hashtable extras = new Hashtable();
				extras.Add("searchFilter", searchFilter);
				
				// These four fields are sent in a fixed order. The last two are constants, not
				// caller values.
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "ListType";
				field1.Type = "enum";
				// The caller's ListType is still sent, alongside the "LPRSearch" category given
				// below.
				field1.Value = Enum.GetName(typeof(ueListType), ListType);
				fields.Add(field1);
				LogMessageUserField field2 = new LogMessageUserField();
				field2.FieldName = "ResourceName";
				field2.Type = "string";
				// A constant resource name, the same on every call.
				field2.Value = "LPR event";
				fields.Add(field2);
				LogMessageUserField field3 = new LogMessageUserField();
				field3.FieldName = "ResourceType";
				field3.Type = "enum";
				// This literal matches the ueResourceType.LPR name but does not come from the
				// enum, so renaming that member will not change it.
				field3.Value = "LPR";
				fields.Add(field3);

				// The category here is the literal "LPRSearch" rather than a ueListType name.
				m_LogClient.LogWrite(token, "LPR event search", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRClient", "Client", "", "Audit", "LPRSearch", Status.Manual, Severity.Info, "LPREventSearch", "Searched license plate event with filter: {searchFilter}.", "en-US", extras, fields);
			}
			#endregion LPR search event category event
			#endregion Converted methods
		}
		#endregion Converted methods
	}
}
