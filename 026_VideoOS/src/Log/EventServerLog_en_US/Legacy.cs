using System.Linq;

namespace VideoOS.Log.EventServerLog_en_US
{
    [System.CodeDom.Compiler.GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Legacy
    {
        #region Private fields and Constructors

        private LogClient m_LogClient;

        public Legacy()
        {
            m_LogClient = new LogClient("en-US");
        }

        public Legacy(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set the server talked to.
        /// </summary>
        /// <param name="server">url of the logserver.</param>
        public void SetServer(string server)
        {
            m_LogClient.SetServer(server);
        }

        /// <summary>
        /// Set the server talked to, with cached file-queue id.
        /// </summary>
        /// <param name="server">url of the logserver</param>
        /// <param name="cacheID">id of the file-queue cache</param>
        public void SetServer(string server, string cacheID)
        {
            m_LogClient.SetServer(server, cacheID);
        }

        /// <summary>
        /// Set the authentication method used.
        /// </summary>
        /// <param name="authentication">Either Authentication.Anonymous or Authentication.Windows.</param>
        public void SetAuthentication(Authentication authentication)
        {
            m_LogClient.SetAuthentication(authentication);
        }

        /// <summary>
        /// set username and password when connecting to the log server
        /// </summary>
        /// <param name="username">user to connect</param>
        /// <param name="password">password for the user</param>
        public void SetCredentials(string username, string password)
        {
            m_LogClient.SetCredentials(username, password);
        }

        /// <summary>
        /// Set the userID used when connecting to the log server
        /// </summary>
        /// <param name="userId">user</param>
        public void SetUserId(string userId)
        {
            m_LogClient.SetUserId(userId);
        }

        /// <summary>
        /// Set the user client location
        /// </summary>
        /// <param name="userLocation">user</param>
        public void SetUserLocation(string userLocation)
        {
            m_LogClient.SetUserLocation(userLocation);
        }
        
        /// <summary>
        /// Set path for file-queue
        /// </summary>
        /// <param name="path">path</param>
        public void SetFileQueuePath(string path)
        {
            m_LogClient.SetFileQueuePath(path);
        }

        /// <summary>
        /// Set next flush size for file-queue flush to server.
        /// </summary>
        /// <param name="flushSize">flushsize</param>
        public void SetFileQueueFlushSize(int flushSize)
        {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        /// <summary>
        /// Set timeout for file-queue flush to server.
        /// </summary>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
        {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }

        /// <summary>
        /// Upload culture files from directory.
        /// </summary>
        /// <param name="directory">Directory to search for localization files (can contain wildcards).</param>
        /// <param name="recursive">Search recursively in directory.</param>
        /// <param name="forceupload">Force upload even if MD5 checksum matches last upload.</param>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        /// <summary>
        /// Upload culture files from directory.
        /// </summary>
        /// <param name="directory">Directory to search for localization files (can contain wildcards).</param>
        /// <param name="recursive">Search recursively in directory.</param>
        /// <param name="forceupload">Force upload even if MD5 checksum matches last upload.</param>
        /// <param name="asynchronous">Synchronous/Asynchronous uploads</param>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        /// <summary>
        /// Upload a single culture file.
        /// </summary>
        /// <param name="file">Path to the culture file.</param>
        /// <param name="forceupload">Force upload even if MD5 checksum matches last upload.</param>
        public bool UploadCultureFile(string file, bool forceupload)
        {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        /// <summary>
        /// Upload a single culture file.
        /// </summary>
        /// <param name="file">Path to the culture file.</param>
        /// <param name="forceupload">Force upload even if MD5 checksum matches last upload.</param>
        /// <param name="asynchronous">Synchronous/Asynchronous uploads</param>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Trust the culture files uploaded on other clients.
        /// </summary>
        public void TrustCultureFiles()
        {
            m_LogClient.TrustCultureFiles();
        }

        /// <summary>
        /// Get log server version
        /// </summary>
        /// <returns>true if ok; otherwise</returns>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

        #endregion

        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, System.DateTime timestamp, System.Collections.Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields)
        {
            if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
            {
                System.Collections.ArrayList messageVariables = GetMessageVariables(Id);
                if (vars.Count == messageVariables.Count)
                {
                    bool bOk = true;
                    foreach (object k in messageVariables)
                    {
                        if (!vars.ContainsKey(k))
                        {
                            bOk = false;
                            break;
                        }
                    }
                    if (bOk)
                        return;
                }

                // Log mismatch
                System.Collections.Hashtable hashtableEn = new System.Collections.Hashtable();
                string mismatchMessage = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";
                if (vars.Count > 0)
                    mismatchMessage += "supplied variables are : <" + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value)) + ">";
                if (messageVariables.Count > 0)
                    mismatchMessage += " expected variables are : <" + messageVariables.ToString() + ">";
                else
                    mismatchMessage += " but no variables was expected.";
                hashtableEn.Add("legacy", mismatchMessage);
                m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.Pending, Severity.High, "", "{legacy}", "en-US", hashtableEn, fields);
            }
        }

        public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, System.DateTime timestamp, System.Collections.Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields)
        {
            ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
            string messageNotFoundText = "Unknown message - legacy id = '" + Id + "' values are : " + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
            hashtable.Add("legacy", messageNotFoundText);
            m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.Pending, Severity.High, "", "{legacy}", "en-US", hashtable, fields);
        }

        public System.Collections.ArrayList GetMessageVariables(string Id)
        {
            System.Collections.ArrayList alReturn = new System.Collections.ArrayList();
            return alReturn;
        }
    }
}
