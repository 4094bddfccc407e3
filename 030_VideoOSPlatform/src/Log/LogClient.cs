using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Log;

namespace VideoOS.Platform.Log
{
    /// <summary>
    /// Interface to the system log.
    /// The intended use:
    /// Diagnostic printouts, i.e. tracing function calls in a tread, can be written to the central log using DebugMessage() function.
    /// Parameters should be included to the level necessary to debug, this allows filter on machine names, functions or parameters to get information from only yheose places or in function calls with certain values, etc.
    /// Messages written with this function should be of external level for users - the intended viewing place is the SysOp.
    /// A level can be set that specifies what messages are shown.
    /// </summary>
    public class LogClient
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static LogClient Instance { get; set; }

        /// <summary>
        /// The static constructor fills Instance before first use, so LogClient.Instance is never
        /// null unless a caller sets it to null.
        /// </summary>
        static LogClient()
        {
            // This base instance only discards entries; a derived client must be assigned to
            // Instance for logging to take effect.
            Instance = new LogClient();
        }
        
        /// <summary>
        /// The instance has been initialized and is ready to accept calls for logging of entries
        /// </summary>
        public virtual bool Initialized
        {
            // The base client reports false so callers can tell that entries are being dropped
            // rather than written.
            get 
            { 
                // Derived clients override this to return true once they can accept entries; the
                // base never does.
                return false; 
            }
        }

        /// <summary>
        /// Set the specific culture to be used when entries to the log are added.
        /// </summary>
        /// <param name="culture">Two character culture identifier, e.g. 'da', 'nl', 'en', 'ua'.  See environment ISO language identification, ISO 639-1.</param>
        public virtual void SetCulture(String culture)
        {
        }

        /// <summary>
        /// Register an additional Message dictionary to the log. This can be used to include different messages from programs external to the system log.
        /// </summary>
        /// <param name="logMessageDictionary"></param>
        public virtual void RegisterDictionary(LogMessageDictionary logMessageDictionary)
        {
        }

        /// <summary>
        /// Create a new log entry with the specified text and with additional parameters to keep in the database.
        /// The resulting log will be structured Xml and will include these additional parameters in a list.
        /// </summary>
        /// <param name="application">Activity type or application that is creating the entry. Defined in LogMessages.xml</param>
        /// <param name="component">The component within the application. Defined in LogMessages.xml</param>
        /// <param name="messageId">Identifier defined in the LogMessages.xml</param>
        /// <param name="relatedItem">An item that this log entry relates to for convenient lookup</param>
        /// <param name="parameters">Parameters that can be combined into the message. They should match the parameters in the associated LogMessages.xml file</param>
        public virtual void NewEntry(String application, String component, String messageId, VideoOS.Platform.Item relatedItem, Dictionary<String, String> parameters)
        {
        }
       
        /// <summary>
        /// Create a new log entry for a system audit event
        /// </summary>
        /// <param name="application">Activity type or application that is creating the entry. Defined in LogMessages.xml</param>
        /// <param name="component">The component within the application. Defined in LogMessages.xml</param>
        /// <param name="messageId">Identifier defined in the LogMessages.xml</param>
        /// <param name="relatedItem">An item that this log entry relates to for convenient lookup</param>
        /// <param name="parameters">Parameters that can be combined into the message. They should match the parameters in the associated LogMessages.xml file</param>
        /// <param name="permissionState">Permission state of the admin that used the feature (Yes, No, Unknown)</param>
        public virtual void AuditEntry(String application, String component, String messageId, VideoOS.Platform.Item relatedItem, Dictionary<String, String> parameters, String permissionState)
        {
        }

        /// <summary>
        /// Read available groups in the log
        /// </summary>
        /// <param name="serverId">Identification of server</param>
        public virtual ArrayList ReadGroups(ServerId serverId)
        {
            // An empty list stands for "no groups" here, so callers can iterate the result without
            // a null check.
            return new ArrayList();
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="group">The group.</param>
        /// <param name="beginTime">The begin time.</param>
        /// <param name="endTime">The end time.</param>
        public virtual long GetCount(ServerId serverId, String group, DateTime beginTime, DateTime endTime)
        {
            // Zero is returned for every server, group and time range, matching the empty result
            // of ReadLog.
            return 0;
        }

        /// <summary>
        /// Read content of the log
        /// </summary>
        /// <param name="serverId">Identification of server</param>
        /// <param name="page">Page that should be selected for reading. Starts with 0.</param>
        /// <param name="result">Array of lines for the page. Timestamp, Message followed by entries for each column for line.</param>
        /// <param name="names">Name of the columns for the content of the result set.</param>
        /// <param name="group">Group that should be read. Blank for all groups.</param>
        public virtual void ReadLog(ServerId serverId, int page, out ArrayList result, out ArrayList names, String group)
        {
            // Both out parameters must be assigned before returning, so empty lists are handed
            // back rather than null.
            result = new ArrayList();
            // Names stays empty too, so a caller that pairs columns with values sees zero rows and
            // zero columns.
            names = new ArrayList();
        }

        /// <summary>
        /// Read content of the log
        /// </summary>
        /// <param name="serverId">Identification of server</param>
        /// <param name="page">Page that should be selected for reading. Starts with 0.</param>
        /// <param name="result">Array of lines for the page. Timestamp, Message followed by entries for each column for line.</param>
        /// <param name="names">Name of the columns for the content of the result set.</param>
        /// <param name="group">Group that should be read. Blank for all groups.</param>
        /// <param name="beginTime">Earliest entry read.</param>
        /// <param name="endTime">Latest entry read</param>
        public virtual void ReadLog(ServerId serverId, int page, out ArrayList result, out ArrayList names, String group, DateTime beginTime, DateTime endTime)
        {
            // The overload with a time range behaves the same and ignores beginTime and endTime,
            // returning empty lists.
            result = new ArrayList();
            // Callers can index both lists without a null check, even though nothing is read.
            names = new ArrayList();
        }

        /// <summary>
        /// Close client connection to server
        /// </summary>
        /// <param name="serverGuid">GUID for the server currently connected to</param>
        public virtual void Close(Guid serverGuid)
        {
        }

        /// <summary>
        /// Close connection to all servers
        /// </summary>
        public virtual void Close()
        {
        }
    }

   
}
