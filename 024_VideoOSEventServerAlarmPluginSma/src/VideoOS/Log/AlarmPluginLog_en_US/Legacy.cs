using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;

namespace VideoOS.Log.AlarmPluginLog_en_US
{
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Legacy : IDisposable
    {
        private LogClient m_LogClient;
        private bool _disposed;

        public Legacy()
        {
            m_LogClient = new LogClient("en-US");
        }

        public Legacy(LogClient logClient)
        {
            m_LogClient = logClient;
        }

        public void SetServer(string server)
        {
            m_LogClient.SetServer(server);
        }
        public void SetServer(string server, string cacheID)
        {
            m_LogClient.SetServer(server, cacheID);
        }

        public void SetAuthentication(Authentication authentication)
        {
            m_LogClient.SetAuthentication(authentication);
        }

        /// <summary>
        /// Sets credentials for usage towards the LogServer when using 'LM_BasicUser' Authentication setting.
        /// </summary>
        /// <remarks>
        /// Any call on any of the log functions that uses this client, will result in that a not yet logged in client will try to login using these credentials.
        /// If the client already has had credentials for a user, then call this function to replace the current user information.
        /// Note, that no cookie 'logon' will be possible, until password changes.
        /// </remarks>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void SetCredentials(string username, string password)
        {
            m_LogClient.SetCredentials(username, password);
        }

        /// <summary>
        /// Sets extra user id information. Use this does help to recognize a process that is the source of the information.
        /// </summary>
        /// <param name="userId">User Id.</param>
        public void SetUserId(string userId)
        {
            m_LogClient.SetUserId(userId);
        }

        /// <summary>
        /// Sets extra user location information. Use this does help to recognize a process that is the source of the information.
        /// </summary>
        /// <param name="userLocation">User location.</param>
        public void SetUserLocation(string userLocation)
        {
            m_LogClient.SetUserLocation(userLocation);
        }

        /// <summary>
        /// Sets directory path to use when file queue is flushed. Should be a directory path where service can create files.
        /// If not set, default it uses the user TEMP folder for the current user (Path.GetTempPath()).
        /// Can throw exceptions if path not accessible.
        /// </summary>
        public void SetFileQueuePath(string path)
        {
            m_LogClient.SetFileQueuePath(path);
        }

        /// <summary>
        /// Sets number of messages required to flush out the file queue. Default is 1. If set to 1, it will flush on every call to log.
        /// </summary>
        public void SetFileQueueFlushSize(int flushSize)
        {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        /// <summary>
        /// Sets the flush timeout in seconds. Default is 0. If set to 0, there will be no flush timeout.
        /// File queue may not be flushed if process is killed, and therefore this setting is needed to optionally set a flushtimeout where flush is called. In Admin they use 10 seconds so at minimum 10 seconds old could be in the file queue.
        /// </summary>
        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
        {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }

        /// <summary>
        /// Upload files that are used for translation of messages.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        /// <summary>
        /// Upload files that are used for translation of messages. 'Fire and forget' implementation is used when the asynchronous parameter is true.
        /// </summary>
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        /// <summary>
        /// Upload file that is used for translation of messages.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload)
        {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        /// <summary>
        /// Upload file that is used for translation of messages. 'Fire and forget' implementation is used when the asynchronous parameter is true.
        /// </summary>
        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Trust culture files by storing a signed SHA1 hash of that file.
        /// </summary>
        public void TrustCultureFiles()
        {
            m_LogClient.TrustCultureFiles();
        }

        /// <summary>
        /// Gets the log server version.
        /// </summary>
        public bool GetServerVersion(out int major, out int minor, out int revision)
        {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, System.Collections.Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields)
        {
            if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
            {
                System.Collections.ArrayList expectedVars = GetMessageVariables(Id);
                if (vars.Count == expectedVars.Count)
                {
                    bool ok = true;
                    System.Collections.IEnumerator enumerator = expectedVars.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (vars.ContainsKey(enumerator) == false)
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (ok)
                    {
                        return; // Variables are okay
                    }
                }
                System.Collections.Hashtable legacyVars = new System.Collections.Hashtable();
                string message = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";
                if (vars.Count > 0)
                {
                    message = message + "supplied variables are : <" + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value)) + ">";
                }
                if (expectedVars.Count > 0)
                {
                    message = message + " expected variables are : <" + expectedVars.ToString() + ">";
                }
                else
                {
                    message = message + " but no variables was expected.";
                }
                legacyVars.Add("legacy", message);
                m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.Failure, Severity.Info, "", "{legacy}", "en-US", legacyVars, fields);
            }
        }

        public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, System.Collections.Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields)
        {
            ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);

            System.Collections.Hashtable legacyVars = new System.Collections.Hashtable();
            string message = "Unknown message - legacy id = '" + Id + "' values are : " + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
            legacyVars.Add("legacy", message);
            m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, "", "", "", "", "", "", Status.Failure, Severity.Info, "", "{legacy}", "en-US", legacyVars, fields);
        }

        public System.Collections.ArrayList GetMessageVariables(string Id)
        {
            return new System.Collections.ArrayList();
        }

        // Public implementation of Dispose pattern for security namepace to avoid CA1063 error because of default implementation
        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                m_LogClient?.Dispose();
            }
            _disposed = true;
        }

        public void Dispose() // CA1063
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);

        }
        #endregion
    }
}
