/*
 * Offers the old logging interface on top of a LogClient, either one it creates for the en-US
 * culture or one supplied by the caller. The setters, culture file uploads and the version query
 * pass straight through to that client. LogWrite first validates the supplied variables against
 * GetMessageVariables, which returns an empty list. Any call with variables therefore logs a
 * mismatch error, and each call then writes an ERROR entry holding the legacy id and the variables
 * under the "{legacy}" message.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Log.Log_en_US
{
	// Just for protocol backwards compatibility
	public class Legacy
	{
		/// <summary>
		/// Every call is forwarded to this client.
		/// </summary>
		private LogClient m_LogClient;

		public Legacy()
		{
			// The parameterless constructor builds its own client fixed to the en-US culture.
			m_LogClient = new LogClient("en-US");
		}

		public Legacy(LogClient logClient)
		{
			m_LogClient = logClient;
		}

		// This legacy class provides access to the original 2.0 interface and methods

		public void SetServer(String server)
		{
			m_LogClient.SetServer(server);
		}

		public void SetServer(String server, String cacheID)
		{
			m_LogClient.SetServer(server, cacheID);
		}

		public void SetAuthentication(Authentication authentication)
		{
			m_LogClient.SetAuthentication(authentication);

		}

		public void SetCredentials(String username, String password)
		{
			m_LogClient.SetCredentials(username, password);
		}

		public void SetUserId(String userId)
		{
			m_LogClient.SetUserId(userId);
		}

		public void SetUserLocation(String userLocation)
		{
			m_LogClient.SetUserLocation(userLocation);
		}

		public void SetFileQueuePath(String path)
		{
			m_LogClient.SetFileQueuePath(path);
		}

		public void SetFileQueueFlushSize(int flushSize)
		{
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}

		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

		public void TrustCultureFiles()
		{
			m_LogClient.TrustCultureFiles();
		}

		/// <summary>
		/// The out values are whatever LogClient assigns; the boolean result is passed back
		/// unchanged.
		/// </summary>
		public bool GetServerVersion(out int major, out int minor, out int revision)
		{
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

		// Support methods for legacy methods

		public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			// Log an error if there is a mismatch between the supplied variables and the expected variables
			if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
			{
				// With the current GetMessageVariables this list is always empty, so only a call
				// with supplied variables reaches this point and then fails the count test.
				ArrayList variables = GetMessageVariables(Id);

				// First do a cheap test on the counts
				if (vars.Count == variables.Count)
				{
					// When the counts are equal, every expected name must be a key in vars;
					// because Hashtable keys are unique, this means both sets hold the same names.
					bool match = true;

					// Then the names in both agruments and variables list
					foreach (Object item in variables)
					{
						if (!vars.ContainsKey(item))
						{
							match = false;
							break;
						}
					}

					if (match)
						return;
				}

				// Builds the single "legacy" variable that the "{legacy}" message text refers to.
				Hashtable errorVars = new Hashtable();

				String message = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";
				if (vars.Count > 0)
					message = message + "supplied variables are : <" + vars.ToString() + ">";

				if (variables.Count > 0)
					message = message + " expected variables are : <" + variables.ToString() + ">";
				else
					message += " but no variables was expected.";

				errorVars.Add("legacy", message);

				// Written with Severity.ERROR, Status.NONE and the en-US culture, with every
				// unused string field left empty.
				m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.NONE, Severity.ERROR, "", "{legacy}", "en-US", errorVars, fields);
			}
		}

		public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
		{
			// Validation runs first, so a mismatch produces an extra error entry before the main
			// one. A null vars throws here.
			ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);

			Hashtable message = new Hashtable();
			String str = "Unknown message - legacy id = '" + Id + "' values are : " + vars.ToString();
			message.Add("legacy", str);

			// Whatever the Id, the entry is always written as an ERROR with the "{legacy}"
			// message.
			m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.NONE, Severity.ERROR, "", "{legacy}", "en-US", message, fields);
		}

		public ArrayList GetMessageVariables(string Id)
		{
			// A new empty list is returned on every call, so no message is ever expected to carry
			// variables.
			ArrayList list = new ArrayList();

			return list;
		}
	} // end class
} // end namespace
