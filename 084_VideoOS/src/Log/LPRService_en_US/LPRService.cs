using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Log.LPRService_en_US
{
	/// <summary>
	/// Outer wrapper for service logging. It holds configuration calls only; the events themselves
	/// are raised through the nested Service class.
	/// </summary>
	public class LPRService
	{
		/// <summary>
		/// The nested Service owns its own field. Configuring this outer object does not configure
		/// a separate Service instance unless both wrap the same LogClient.
		/// </summary>
		LogClient m_LogClient;

		public LPRService()
		{
			// Creates a private en-US client that is not shared with any nested Service.
			m_LogClient = new LogClient("en-US");
		}

		/// <summary>
		/// Pass the same LogClient here and to Service so that the server and credentials set once
		/// apply to both.
		/// </summary>
		public LPRService(LogClient logClient)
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
			// Null selects the local machine, per the parameter note above.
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
			// A larger flush size batches more records before they are written to disk. Records
			// still waiting are lost if the process ends abruptly.
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

		/// <summary>
		/// Sets the FileQueue flush timeout
		/// </summary>
		/// <param name="flushTimeoutInSeconds">Sets the upper time limit for uploading an element from the queue (in seconds)</param>
		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			// The value is in seconds and is passed on without range checks.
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
			// In asynchronous mode the result is false, so it cannot be used as a success signal.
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
			// This can be false before the first exchange with the server has completed.
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

		/// <summary>
		/// This is a general pool of messages independent of any data source all messages sent to the server are stored here if any fitting subcategories have not been defined
		/// </summary>
		public class Service 
		{
			/// <summary>
			/// All event methods of this class write through this field.
			/// </summary>
			LogClient m_LogClient;

			public Service()
			{
				// A default instance talks to its own client. Any server, credential or queue
				// settings must be applied to this instance too.
				m_LogClient = new LogClient("en-US");
			}

			/// <summary>
			/// Sharing the outer wrapper's LogClient avoids configuring the connection twice.
			/// </summary>
			public Service(LogClient logClient)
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
				// Forwarded unchanged. The effect depends only on LogClient.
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
				// Returns false when asynchronous is set, whatever the later outcome.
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
				// False may only mean that server communication has not finished yet.
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}

			#region Service category events

			/// <summary>
			/// MessageId is ServiceStarted
			/// ObjectState - Message = "The LPR Server service has started"
			/// </summary>
			public void ServiceStarted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				// The service messages have no placeholders, so the extras table stays empty.
				Hashtable extras = new Hashtable();

				
				// The field order SourceType then EventType is the same for all four service
				// events.
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// Enum.GetName returns null for a value outside ueSourceType, so an undefined cast
				// sends a null field value.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "EventType";
				field1.Type = "string";
				// Free text from the caller, sent as is. A null here is passed on as null.
				field1.Value = EventType;
				fields.Add(field1);

				// The positional literals ("4.0.14", "LPRService", "Service", "System") must stay
				// in step across the service events. Only the message id and text differ.
				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRService", "Service", "", "System", "", Status.Manual, Severity.Info, "ServiceStarted", "The LPR Server service has started.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is ServiceStopped
			/// ObjectState - Message = "The LPR Server service has stopped."
			/// </summary>
			public void ServiceStopped(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				// The extras table stays empty because this message has no placeholders.
				Hashtable extras = new Hashtable();

				
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// An undefined SourceType value sends a null, because Enum.GetName returns null
				// for it.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "EventType";
				field1.Type = "string";
				field1.Value = EventType;
				fields.Add(field1);

				// Same argument layout as ServiceStarted. Only the id and the text change.
				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRService", "Service", "", "System", "", Status.Manual, Severity.Info, "ServiceStopped", "The LPR Server service has stopped.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is VideoSourceStateChangedToOK
			/// ObjectState - Message = "The LPR camera state has been changed to 'OK'."
			/// </summary>
			public void VideoSourceStateChangedToOK(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				// The message has no placeholders, so nothing is added to extras.
				Hashtable extras = new Hashtable();

				
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// Enum.GetName yields null for a value that ueSourceType does not define.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "EventType";
				field1.Type = "string";
				field1.Value = EventType;
				fields.Add(field1);

				// The camera state is carried only by the message id and text. The fields match
				// those of the other service events.
				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRService", "Service", "", "System", "", Status.Manual, Severity.Info, "VideoSourceStateChangedToOK", "The LPR camera state has been changed to 'OK'.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is VideoSourceStateChangedToWarning
			/// ObjectState - Message = "The LPR camera state has been changed to 'Warning'."
			/// </summary>
			public void VideoSourceStateChangedToWarning(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				// This message has no placeholders, so the table stays empty.
				Hashtable extras = new Hashtable();

				
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// An undefined enum value becomes null through Enum.GetName.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "EventType";
				field1.Type = "string";
				field1.Value = EventType;
				fields.Add(field1);

				// Severity stays Info even for the Warning state change.
				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRService", "Service", "", "System", "", Status.Manual, Severity.Info, "VideoSourceStateChangedToWarning", "The LPR camera state has been changed to 'Warning'.", "en-US", extras, fields);
			}

			/// <summary>
			/// MessageId is VideoSourceStateChangedToError
			/// ObjectState - Message = "The LPR camera state has been changed to 'Error'."
			/// </summary>
			public void VideoSourceStateChangedToError(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType)
			{
				// This message has no placeholders.
				Hashtable extras = new Hashtable();

				
				List<LogMessageUserField> fields = new List<LogMessageUserField>();
				LogMessageUserField field0 = new LogMessageUserField();
				field0.FieldName = "SourceType";
				field0.Type = "enum";
				// An undefined enum value is sent as null.
				field0.Value = Enum.GetName(typeof(ueSourceType), SourceType);
				fields.Add(field0);
				LogMessageUserField field1 = new LogMessageUserField();
				field1.FieldName = "EventType";
				field1.Type = "string";
				field1.Value = EventType;
				fields.Add(field1);

				// Severity is Info here as well. The Error state shows only in the message id and
				// text.
				m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "4.0.14", "LPRService", "Service", "", "System", "", Status.Manual, Severity.Info, "VideoSourceStateChangedToError", "The LPR camera state has been changed to 'Error'.", "en-US", extras, fields);
			}
			#endregion Service category events
			#endregion Converted methods
		}
		#endregion Converted methods
	}
}
