using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Log.LPRService_en_US
{
	/// <summary>
	/// Wraps one LogClient for messages identified only by a legacy id. Each record goes out with
	/// an empty category and "{legacy}" as its text.
	/// </summary>
	public class Legacy
	{
		/// <summary>
		/// Every method delegates to this client. When it was passed in, any setting made here also
		/// changes it for every other wrapper that shares it.
		/// </summary>
		LogClient m_LogClient;

		public Legacy()
		{
			// Each default-constructed wrapper owns a separate client fixed to the en-US culture.
			// Settings made on one do not reach another.
			m_LogClient = new LogClient("en-US");
		}

		/// <summary>
		/// The caller keeps ownership of the client. Passing the same instance to several wrappers
		/// lets them share one server, credential and queue setup.
		/// </summary>
		public Legacy(LogClient logClient)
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
			// Configuration calls only forward to the client, so their order and effect are
			// whatever LogClient defines.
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
			// The value is passed through unchecked. Zero or negative sizes reach LogClient as
			// given.
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

		/// <summary>
		/// Sets the FileQueue flush timeout
		/// </summary>
		/// <param name="flushTimeoutInSeconds">Sets the upper time limit for uploading an element from the queue (in seconds)</param>
		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			// This value is in seconds and is forwarded without range checks.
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
			// A true result does not prove the upload happened, as the return note above says.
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
			// With asynchronous set, the result is false even when the upload later succeeds. Only
			// the synchronous form reports the outcome.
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
			// The out values are defined only by LogClient. Check the returned flag before reading
			// them.
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

		/// <summary>
		/// Validate message supplied whether it complies with values in definition.
		/// </summary>
		/// <param name="Id">the Id of the message</param>
		/// <param name="token">Security token. Must match token supplied at at least one point on the event source type path for access to be granted. If none is supplied only objects with no security tokens in their definitions will be accessible.</param>
		/// <param name="objId">The Id of the object as referenced within the Calbevia Surveillance System. Could be a camId for instance</param>
		/// <param name="objName">The objectName which may have to be resolved from the configuration API</param>
		/// <param name="objLocationId">The location for the object if this can be resolved at the invocation of this log message (or Guid.Empty otherwise)</param>
		/// <param name="objLocationName">the location name comprised of the organizing entity Ids</param>
		/// <param name="timestamp">the time of in the local time zone at the time of the event</param>
		/// <param name="vars">a structure holding values for all the attributes needed to complete the message as in the message definition</param>
		/// <param name="fields">a structure holding values for all the attributes added additionally to the messaging system</param>
		public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			// check whether empty or null
			if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
			{
				// check whether arguments supplied match arguments expected
				ArrayList expectedArguments = GetMessageVariables(Id);
				// The count is compared first, so extra or missing variables are reported without
				// checking any key.
				if (vars.Count == expectedArguments.Count)
				{
					// Stays true only if every expected name is found as a key in vars.
					bool matched = true;
					IEnumerator expectedArgument = expectedArguments.GetEnumerator();
					while (expectedArgument.MoveNext())
					{
						// A single missing key is enough to fail the match, so the loop stops at
						// the first one.
						if (vars.ContainsKey(expectedArgument) == false)
						{
							matched = false;
							break;
						}
					}
					if (matched == true)
					{
						// On a full match nothing is written and the caller continues with its own
						// write.
						return;
					}
				}

				// report mismatch to the same server
				Hashtable extras = new Hashtable();

				// The hint is built as plain text, so the server receives one string rather than
				// structured variable lists.
				string hints = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";
				if (vars.Count > 0)
				{
					// Hashtable.ToString gives the type name, not the entries, so the hint names
					// the collection type only.
					hints += "supplied variables are : <" + vars.ToString() + ">";
				}
				if (expectedArguments.Count > 0)
				{
					// ArrayList.ToString also gives only the type name here.
					hints += " expected variables are : <" + expectedArguments.ToString() + ">";
				}
				else
				{
					// GetMessageVariables returns an empty list, so any non-empty vars reaches
					// this branch and is reported as unexpected.
					hints += " but no variables was expected.";
				}

				// The key "legacy" must match the "{legacy}" placeholder in the message text of
				// the write below.
				extras.Add("legacy", hints);

				// The report uses the caller's token, object and timestamp, so it is filed against
				// the same object as the original message.
				m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "", "", "", "", "", "", Status.Undefined, Severity.Info, "", "{legacy}", "en-US", extras, fields);
			}
		}

		/// <summary>
		/// The Server will check whether the definition matches the definition prescribed by the message definition file for this system.
		/// If the values do not match, you will be notified on the control room with a suitable error message.
		/// </summary>
		/// <param name="Id">the Id of the log message to be reported</param>
		/// <param name="token">Security token. Must match token supplied at at least one point on the event source type path for access to be granted later. If none is supplied only objects with no security tokens in their definitions will be accessible.</param>
		/// <param name="objId">The Id of the object as referenced within the Calbevia Surveillance System. Could be a camId for instance</param>
		/// <param name="objName">The objectName which may have to be resolved from the configuration API</param>
		/// <param name="objLocationId">The location for the object if this can be resolved at the invocation of this log message (or Guid.Empty otherwise)</param>
		/// <param name="objLocationName">the location name comprised of the organizing entity Ids</param>
		/// <param name="timestamp">the time of in the local time zone at the time of the event</param>
		/// <param name="vars">a hashtable holding values for all the attributes needed to complete the message as in the message definition</param>
		/// <param name="fields">a structure holding values for all the attributes added additionally to the messaging system</param>
		public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			// Validation may already send one mismatch record. The write below still always
			// follows, so a mismatch yields two records.
			ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);

			// A new table is used per call, so the caller's vars are never modified.
			Hashtable extras = new Hashtable();

			// Throws NullReferenceException if vars is null. ValidateMessage would already have
			// failed on vars.Count in that case.
			string hints = "Unknown message - legacy id = '" + Id + "' values are : ";
			foreach (DictionaryEntry entry in vars)
			{
				hints += "<" + entry.Key + " = " + entry.Value + ">";
			}

			extras.Add("legacy", hints);

			// Every legacy message is filed under the same empty category with Severity.Info and
			// Status.Undefined, whatever its id.
			m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, (System.ValueType)timestamp, "", "", "", "", "", "", Status.Undefined, Severity.Info, "", "{legacy}", "en-US", extras, fields);
		}

		/// <summary>
		/// Coupled with the functionality provided by ServerVersion, it is now possible to send the names of arguments and precise types to clients. This feature is available in MeltaLio version 4.5 and version 1.8.
		/// </summary>
		/// <param name="Id">the id of the message to fetch information about</param>
		public ArrayList GetMessageVariables(string Id)
		{
			// The list is always new and empty. Callers can change it without affecting later
			// calls.
			ArrayList result = new ArrayList();

			return result;
		}
		#endregion Converted methods
	}
}
