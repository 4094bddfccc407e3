using System;
using VideoOS.Log;
using System.Collections;

namespace VideoOS.Log.Installer_en_US
{
	/// <summary>
	/// Typed wrappers for installer events. Each one fills in fixed category, source, type, status
	/// and severity values and supplies an en-US text template whose placeholders match the keys it
	/// puts in the variable table.
	/// </summary>
	public class InstallerLog
	{
        #region Class Properties

        private LogClient m_LogClient;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public InstallerLog()
        {
            // The culture must match the "en-US" passed with each message below.
            m_LogClient = new LogClient("en-US");
        }

        /// <summary>
        /// Constructor accepting a LogClient as a parameter
        /// </summary>
        /// <param name="logClient">Existing instance of LogClient</param>
        public InstallerLog(LogClient logClient)
        {
            // The client is shared, not copied. The trace listener relies on this, because it
            // configures the server on the client before wrapping it.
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
            // The queue is flushed when it reaches this many files or when the flush timeout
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
            // the out values.
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }


        #endregion

        #region Messages

        /// <summary>
        ///  Logs unspecified error occurred.
        /// </summary>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        public void UnspecifiedError(string token, string objId, string objName, string objLocationId, string objLocationName ,DateTime timestamp, string errormsg)
        {
            Hashtable errorVars = new Hashtable();
            // The key must stay "errormsg" to fill the {errormsg} placeholder in the template. A
            // null message is stored as-is.
            errorVars.Add("errormsg", errormsg);
            // Failed status with Alert severity distinguishes this from the audit events below,
            // which are all Success with Information severity. The message id "UnspecifiedError"
            // and version "1.0" identify the entry on the server.
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "InstallerLog", "", "", "System", "Error", Status.Failed, Severity.Alert,  "UnspecifiedError", "Unspecified error occurred: {errormsg}", "en-US", errorVars);
        }

        /// <summary>
        ///  Logs that installer started.
        /// </summary>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        public void InstallerStarted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Hashtable errorVars = new Hashtable();
            // This template has no placeholders, so an empty variable table is passed rather than
            // null.
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "InstallerLog", "", "", "System", "Audit", Status.Success, Severity.Information,  "InstallerStarted", "Installer started.", "en-US", errorVars);
        }

        /// <summary>
        ///  Logs that installer finished.
        /// </summary>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        public void InstallerFinished(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
        {
            Hashtable errorVars = new Hashtable();
            // The event id is "InstallerFinished", but the text reads "Installer closed.". Queries
            // on the server should match the id, not the text.
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "InstallerLog", "", "", "System", "Audit", Status.Success, Severity.Information,  "InstallerFinished", "Installer closed.", "en-US", errorVars);
        }

        /// <summary>
        ///  Logs that language changed.
        /// </summary>
        /// <param name="token">Security token</param>
        /// <param name="objId">Object id</param>
        /// <param name="objName">Object name</param>
        /// <param name="objLocationId">Object location id</param>
        /// <param name="objLocationName">Object location name</param>
        /// <param name="timestamp">Timestamp of event</param>
        public void LanguageChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string language)
        {
            Hashtable errorVars = new Hashtable();
            // The key must stay "language" to match the {language} placeholder in the template.
            errorVars.Add("language", language);
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "InstallerLog", "", "", "System", "Audit", Status.Success, Severity.Information,  "LanguageChanged", "Language changed to {language}.", "en-US", errorVars);
        }

        #endregion
	}
}
