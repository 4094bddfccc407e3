/*
 * Adapts a legacy-style logging client onto an ILog sink: Initialize stores the sink, and LogWrite
 * fills placeholders in the message text and forwards it at the matching severity. The server,
 * credential, queue and culture-file members keep no state and do nothing, while the upload and
 * version queries report success with fixed values. Until Initialize runs, or when it is given
 * null, LogWrite still builds the message but discards it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Log.XPSM_en_US;


namespace VideoOS.Log
{
    public class LogClient
    {
        /// <summary>
        /// The sink set by Initialize; while it is null, every write is dropped.
        /// </summary>
        private ILog _log;

        public void Initialize(ILog log)
        {
            _log = log;
        }
        internal LogClient() {}
       
        internal LogClient(string culture) {}

        internal void SetServer(string server) {}

        internal void SetServer(string server, string cacheID) {}

        internal void SetAuthentication(Authentication authentication) {}

        internal void SetCredentials(string username, string password) {}

        internal void SetUserId(string userId) {}
        
        internal void SetUserLocation(string userLocation) {}

        internal void SetFileQueuePath(string path) {}

        internal void SetFileQueueFlushSize(int flushSize) {}

        internal void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {}

        internal bool UploadCultureFile(string file, bool forceupload)
        {return true;}

        internal bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
        { return true; }

        internal bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
        {return true;}

        internal bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
        {return true;}

        internal void TrustCultureFiles(){}

        /// <summary>
        /// Always reports version 1.0.0 and success without contacting any server.
        /// </summary>
        internal bool GetServerVersion(out Int32 major, out Int32 minor, out Int32 revision)
        {
            major = 1;
            minor = 0;
            revision = 0;
            return true;
        }

        internal void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, Status status, Severity severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<LogMessageUserField> fields)
        {
            // Replaces each {key} in messageText with that variable's value, one key at a time.
            // variables must be non-null and its keys and values strings, or the cast throws.
            // Example: messageText "{legacy}" with legacy = "abc" yields "abc".
            var text = variables.Keys.Cast<string>().Aggregate(messageText, (msg, key) => msg.Replace($"{{{key}}}", (string)variables[key]));
            // With objectId "7" and objectName "Cam", the line becomes "[7|Cam]  abc". The other
            // identifying arguments, the timestamp and the fields are not used.
            var message = $"[{objectId}|{objectName}]  {text}";
            // Severities other than these four fall through, and nothing is written.
            switch (severity)
            {
                case Severity.Debug:
                    _log?.LogDebug(message);
                    break;
                case Severity.Info:
                    _log?.LogInfo(message);
                    break;
                case Severity.Warning:
                    _log?.LogWarning(message);
                    break;
                case Severity.Error:
                    _log?.LogError(message);
                    break;
            }
        }

        internal void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, Status status, Severity severity, string messageId, string messageText, string messageCulture, Hashtable variables)
        {
            // Same as the full overload, but with no user fields.
            LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status, severity, messageId, messageText, messageCulture, variables,null);
        }
    }
} 
