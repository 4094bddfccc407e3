using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.Extensions;
using VideoOS.LogServer.Communication.Legacy.Client;
using VideoOS.LogServer.Communication.Legacy.Registration;
using VideoOS.LogServer.Communication.Legacy.Registration.Data;
using VideoOS.LogServer.Communication.Log;
using VideoOS.LogServer.Communication.Writers;
using DrarivelEnvironment = VideoOS.LogServer.Communication.DRARIVEL.EnvironmentWrapper;

namespace VideoOS.Log
{
    /// <summary>
    /// LogClient class for use from applications (and drivers).
    /// </summary>
    public class LogClient : LogClientInternal
    {
        /// <summary>
        /// Creates a LogClient.
        /// </summary>
        public LogClient()
        {
        }

        /// <summary>
        /// Creates a LogClient with culture code.
        /// </summary>
        public LogClient(string culture)
        {
            // intentionally left unimplemented
        }

        /// <summary>
        /// Sets the Logserver ServerAddress.
        /// </summary>
        [Obsolete("Use SetServer(string server, string cacheID) instead when IServerCommandService is known")]
        public void SetServer(string server)
        {
            // Both overloads only parse and store the address; a string containing
            // "LegacyLogServer" is rewritten to "LogServer" before it becomes the URI.
            DoSetServer(server);
        }

        /// <summary>
        /// Sets the Logserver ServerAddress.
        /// </summary>
        public void SetServer(string server, string cacheID)
        {
            // cacheID is accepted but not used; this behaves exactly like the single-argument
            // overload.
            DoSetServer(server);
        }

        /// <summary>
        /// Set Authentication type for LogClient<BR/>
        /// </summary>
        public void SetAuthentication(Authentication authentication)
        {
            // intentionally left unimplemented
        }


        /// <summary>
        /// Sets username and password to use when executing queries against the VideoOS Log Server.
        /// </summary>
        public void SetCredentials(string username, string password)
        {
            // Only the user name is kept; the password is discarded. UserName is used as the
            // writing user only when UserId is null or empty.
            UserName = username;
        }

        /// <summary>
        /// Set path to temporary file queue. This certain to allow the async path after log write.
        /// </summary>
        public void SetFileQueuePath(string path)
        {
            // intentionally left unimplemented
        }


        /// <summary>
        /// Set the flush size for file queue
        /// </summary>	
        public void SetFileQueueFlushSize(int flushSize)
        {
            // intentionally left unimplemented
        }

        /// <summary>
        /// Set the flush timeout in seconds for file queue
        /// </summary>	
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
        {
            // intentionally left unimplemented
        }

        /// <summary>
        /// Get the number of cached log messages
        /// </summary>
        public int GetNumberOfCachedChunks()
        {
            // Nothing is cached on the client side, so the count is always zero.
            return 0;
        }

        /// <summary>
        ///  Set the Culture. Example sub-culture: "en-US" or neutral culture "en".
        /// </summary>
        public void SetCulture(string culture)
        {
            // intentionally left unimplemented
        }

        /// <summary>
        ///  Set the user id.
        /// </summary>
        /// <param name="userId">The user identification, e.g. AD user name or basic user name.</param>
        public void SetUserId(string userId)
        {
            // UserId wins over UserName when writing. An empty string counts as unset, so UserName
            // is used, and when that is empty too GetUserOrDefault falls back to the Windows
            // domain and user.
            UserId = userId;
        }

        /// <summary>
        /// Set the user location.
        /// </summary>
        /// <param name="userLocation">The location name, e.g client IP address or management client UI path.</param>
        public void SetUserLocation(string userLocation)
        {
            UserLocation = userLocation;
        }


        /// <summary>
        /// Checks if the designated LogServer is responding
        /// </summary>
        public bool Ping()
        {
            // No request is sent; this reports true whatever the server state.
            return true;
        }

        /// <summary>
        /// Returns status information
        /// </summary>
        [Obsolete("Not implemented")]
        public string GetStatus(string infotype)
        {
            // Always returns an empty string, whatever infotype is passed.
            return "";
        }

        /// <summary>
        /// Tell LogServer to trust all external culture files. This should only be used for LogServer
        /// maintenance in the event that a customer will not read localized messages.
        /// </summary>
        [Obsolete("Not used. A pure WCF solution will tell the relations in a different way.")]
        public void TrustCultureFiles()
        {
            // intentionally left unimplemented
        }

        /// <summary>
        /// Upload a culture file. Synchronous blocking call.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload)
        {
            // The force flag is passed on but ignored further down, and this path runs the upload
            // synchronously for legacy servers.
            return UploadCultureFile(file, forceupload, false);
        }

        /// <summary>
        /// Upload a culture file. If sync is false, call and forget with no error information.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
            // forceupload is dropped here. Only legacy servers honour the asynchronous flag; newer
            // servers always upload in the background.
            return DoUploadCultureFile(file, asynchronous);
        }

        /// <summary>
        /// Upload culture files from the any-culture directory.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {
            // Always synchronous for legacy servers; forceupload has no effect.
            return UploadCultureFiles(directory, recursive, forceupload, false);
        }

        /// <summary>
        /// Upload culture files. If sync is false, call and forget with no error information.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {
            // For newer servers true only means the upload was started; any failure is logged but
            // not returned.
            return DoUploadCultureFiles(directory, recursive, asynchronous);
        }

        /// <summary>
        /// Upload a culture file as a byte array. Synchronous blocking call.
        /// </summary>
        public bool UploadCultureFileAsByteData(byte[] fileData)
        {
            // Always fire and forget, with no legacy branch, so true does not mean the server
            // registered the data.
            return DoUploadCultureFileAsByteData(fileData);
        }

        /// <summary>
        /// Deprecated and no longer to be used. Occassionally being referenced by test code.
        /// </summary>
        public bool SetRetentionTime(string retentiontime)
        {
            // Accepted for compatibility only; no retention setting is sent.
            return true;
        }

        /// <summary>
        /// Reads a page of the values of a log column; returns how many were read.
        /// </summary>
        public int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            return DoGetColumnValues(column, culture, table, filter, page, pagesize, out result);
        }

        /// <summary>
        /// Reads a page of the rows that a log query gives, and the names of the log's columns.
        /// </summary>
        public void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            DoGetLogMessages(query, culture, page, pagesize, out result, out names);
        }

        /// <summary>
        /// Get the version number of the LogServer.
        /// </summary>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            // These are fixed values; the server is not queried, so callers always see 12.1.1 and
            // true.
            major = 12;
            minor = 1;
            revision = 1;

            return true;
        }

        /// <summary>
        /// Write log lines
        /// </summary>
        [Obsolete("When retiring custom log messages and using the legacy call, then this one should be retired also.")]
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string group, string category, Status status, Severity severity, string messageId, string messageText, System.Collections.Hashtable variables)
        {
            // Version, application, component, module and culture are sent as empty strings, not
            // null.
            DoLogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, "", "", "", "", group, category, status, severity, messageId, messageText, "", variables, null);
        }

        /// <summary>
        /// Write log lines using version, application, component and module.
        /// </summary>
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, Status status, Severity severity, string messageId, string messageText, string messageCulture, System.Collections.Hashtable variables)
        {
            // On a newer server only messageId, variables, timestamp, objectName, severity and
            // fields reach the wire; the other arguments are used only by the legacy path.
            DoLogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status, severity, messageId, messageText, messageCulture, variables, null);
        }

        /// <summary>
        /// Write log lines
        /// </summary>
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string group, string category, Status status, Severity severity, string messageId, string messageText, System.Collections.Hashtable variables, List<LogMessageUserField> fields)
        {
            // Same as the first overload but passes the user fields, which may carry RULENAME,
            // SERVICENAME, EVENTTYPE or ACCESSGRANTED.
            DoLogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, "", "", "", "", group, category, status, severity, messageId, messageText, "", variables, fields);
        }

        /// <summary>
        /// Write log lines using version, application, component and module.
        /// </summary>
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, Status status, Severity severity, string messageId, string messageText, string messageCulture, System.Collections.Hashtable variables, List<LogMessageUserField> fields)
        {
            // Full overload; every other LogWrite funnels into this call.
            DoLogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status, severity, messageId, messageText, messageCulture, variables, fields);
        }
    }
}
