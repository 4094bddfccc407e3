using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Log.Installer_en_US
{

	/// <summary>
	/// Provides access to the legacy logging interface
	/// </summary>
	public class Legacy
	{
        #region Class Properties

        private LogClient m_LogClient;

        #endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public Legacy()
		{
            // Every message this wrapper sends is tagged "en-US", so the client is created with
            // the same culture.
            m_LogClient = new LogClient("en-US");
		}

        /// <summary>
        /// Constructor accepting a LogClient as a parameter
        /// </summary>
        /// <param name="logClient">Existing instance of LogClient</param>
        public Legacy(LogClient logClient)
        {
            // The supplied client is shared rather than copied, so server and credential settings
            // made through either holder apply to both.
            m_LogClient = logClient;
        }


        #region LogClient methods

        /// <summary>
        /// Sets the location of the log server as an URL
        /// </summary>
        /// <param name="server">Server URL, e.g. http://servername/LogService</param>
        public void SetServer(string server)
        {
            // Call this before the first LogWrite so that messages go to the intended server.
            m_LogClient.SetServer(server);
        }

        /// <summary>
        /// Sets the location of the log server as an URL
        /// </summary>
        /// <param name="server">Server URL, e.g. http://servername/LogService</param>
        /// <param name="cacheID">If two applications are using the same local file system cache, they must have a unique cacheID</param>
        public void SetServer(string server, string cacheID)
        {
            // Two applications that share a local file system cache need different cacheID values.
            // Otherwise their queued messages mix.
            m_LogClient.SetServer(server, cacheID);
        }

        /// <summary>
        /// Sets the Authentication type to be used. Internal use only.
        /// </summary>
        /// <param name="authentication">Authentication type: Anonymous or User</param>
        public void SetAuthentication(Authentication authentication)
        {
            m_LogClient.SetAuthentication(authentication);
        }

        /// <summary>
        /// User credentials used to calculate signature if user authentication is required
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        public void SetCredentials(string username, string password)
        {
            m_LogClient.SetCredentials(username, password);
        }

        /// <summary>
        /// Sets the UserId with which log messages will be tagged. This is an optional parameter available to identify the user to Log Server, no authentication will take place.
        /// </summary>
        /// <param name="userId">User Id, e.g. MyDomain\GlobalAdmin</param>
        public void SetUserId(string userId)
        {
            m_LogClient.SetUserId(userId);
        }

        /// <summary>
        /// Sets the UserLocation with which log messages will be tagged. This is an optional parameter available to identify the end-user, no authentication will take place.
        /// </summary>
        /// <param name="userLocation">End-User computer ip-address, e.g. 192.168.1.100</param>
        public void SetUserLocation(string userLocation)
        {
            m_LogClient.SetUserLocation(userLocation);
        }

        /// <summary>
        /// Sets the path that will be used for file-queue lookups. Internal use only.
        /// </summary>
        /// <param name="path">Path to directory that will be used for file-queue</param>
        public void SetFileQueuePath(string path)
        {
            m_LogClient.SetFileQueuePath(path);
        }

        /// <summary>
        /// Sets the maximum count a file-queue will need to have before a flush is automatically executed.
        /// </summary>
        /// <param name="flushSize">Number of files in queue before flush is automatically executed</param>
        public void SetFileQueueFlushSize(int flushSize)
        {
            // The queue is flushed when it reaches this many files or when the timeout below
            // expires, whichever comes first.
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        /// <summary>
        /// Sets the maximum amount of seconds log messages will stay in the file-queue before flush is automatically executed.
        /// </summary>
        /// <param name="flushTimeoutInSeconds">Amount of seconds log messages will stay in the file-queue before flush is automatically executed</param>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
        {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }

        /// <summary>
        /// Uploads culture files for this assembly to the log server
        /// </summary>
        /// <param name="directory">Directory containing the culture files</param>
        /// <param name="recursive">Specify if only this directory or if all sub-directoires should be included</param>
        /// <param name="forceupload">Specify if all existing culture files should be forcefully uploaded again</param>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        /// <summary>
        /// Uploads culture files for this assembly to the log server
        /// </summary>
        /// <param name="directory">Directory containing the culture files</param>
        /// <param name="recursive">Specify if only this directory or if all sub-directoires should be included</param>
        /// <param name="forceupload">Specify if all existing culture files should be forcefully uploaded again</param>
        /// <param name="asynchronous">Specify if culture files should be uploaded asynchronously</param>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        /// <summary>
        /// Uploads a single culture file to log server
        /// </summary>
        /// <param name="file">Culture file</param>
        /// <param name="forceupload">Specify if an existing culture file should be forcefully uploaded again</param>
        public bool UploadCultureFile(string file, bool forceupload)
        {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        /// <summary>
        /// Uploads a single culture file to log server
        /// </summary>
        /// <param name="file">Culture file</param>
        /// <param name="forceupload">Specify if an existing culture file should be forcefully uploaded again</param>
        /// <param name="asynchronous">Specify if culture files should be uploaded asynchronously</param>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Marks all of the culture files as trusted. Culture files will be uploaded to the log server by default.
        /// </summary>
        public void TrustCultureFiles()
        {
            m_LogClient.TrustCultureFiles();
        }

        /// <summary>
        /// Get version of log server
        /// </summary>
        /// <param name="major">out parameter: major version number of log server</param>
        /// <param name="minor">out parameter: minor version number of log server</param>
        /// <param name="revision">out parameter: revision number of log server</param>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            // The return value reports whether the version could be read. Check it before using
            // major, minor or revision.
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        #endregion

        #region Messages

        /// <summary>
        /// Validates a legacy log message and logs an alert if any issues can be detected 
        /// </summary>
        /// <param name="Id">Legacy message id</param>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        /// <param name="vars">List of variables to log</param>
        /// <param name="fields">List of optional user fields to log</param>
        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName ,DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
        {
            // Validation runs only when the caller supplied variables or the message defines some.
            // GetMessageVariables currently returns an empty list for every id, so in practice
            // this block runs only when vars is non-empty. vars must not be null, because Count is
            // read before anything else.
            if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
            {
                // The definition is fetched a second time here. Because it is a new empty list
                // each time, any non-empty vars fails the count comparison below.
                ArrayList argList = GetMessageVariables(Id);
                // A match needs the same number of entries and every defined name present as a key
                // in vars. Extra keys are caught by the count check, and missing keys by the loop.
                if (vars.Count == argList.Count)
                {
                    bool validated = true;
                    foreach (string arg in argList)
                    {
                        if (!vars.ContainsKey(arg))
                        {
                            validated = false;
                            break;
                        }
                    }
                    if (validated)
                    {
                        // A valid message produces no extra log entry.
                        return;
                    }
                }
                // The warning is logged through the "{legacy}" template, with the whole text as
                // its single variable.
                Hashtable warningVars = new Hashtable();
                string warning = "Arguments supplied for message - legacy id = '" + Id +
                             "' - did not match definition";
                if (vars.Count > 0)
                {
                    // Hashtable.ToString gives the type name, not the entries, so the logged text
                    // names the collection type only.
                    warning = warning + "supplied variables are : <" + vars.ToString() + ">";
                }
                if (argList.Count > 0)
                {
                    warning = warning + " expected variables are : <" + argList.ToString() + ">";
                }
                else
                {
                    // This branch is the one taken today, since the definition list is always
                    // empty.
                    warning += " but no variables was expected.";
                }
                warningVars.Add("legacy", warning);
                // Empty category, source and type fields, Status.None and Information severity
                // mark this as a diagnostic entry rather than an installer event.
                m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.None, Severity.Information, "", "{legacy}", "en-US", warningVars, fields);
            }
        }

        /// <summary>
        /// Log a legacy message
        /// </summary>
        /// <param name="Id">Legacy message id</param>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        /// <param name="vars">List of variables to log</param>
        /// <param name="fields">List of optional user fields to log</param>
        public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, List<LogMessageUserField> fields)
        {
            // Validation comes first, so a mismatch warning is written before the message itself.
            // A single call with variables therefore produces two log entries.
            ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);
            Hashtable msgVars = new Hashtable();
            // No legacy ids are defined, so every message is forwarded as "unknown", carrying its
            // id and values in a single variable. vars must not be null.
            string unknown = "Unknown message - legacy id = '" + Id +
                             "' values are : " + string.Join(", ", vars.Cast<DictionaryEntry>().Select(e => e.Key + "=" + e.Value).ToArray());
            msgVars.Add("legacy", unknown);
            // This uses the same call shape as the warning above. The only difference is the text
            // carried in the "legacy" variable.
            m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.None, Severity.Information, "", "{legacy}", "en-US", msgVars, fields);
        }

        /// <summary>
        /// Return argument list for a legacy message 
        /// </summary>
        /// <param name="Id">Legacy message id</param>
        public ArrayList GetMessageVariables(string Id)
        {
            // A new empty list is returned on every call, so callers may modify it without
            // affecting later calls.
            ArrayList arglist = new ArrayList();
            return arglist;
        }
        #endregion
	}
}
