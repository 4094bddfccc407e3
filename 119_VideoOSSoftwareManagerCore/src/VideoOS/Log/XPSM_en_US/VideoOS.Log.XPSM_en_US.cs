/*
 * Exposes a logging facade whose setters and upload methods pass unchanged to a LogClient, and
 * whose LogWrite checks the supplied variables before recording an entry. Both ValidateMessage and
 * LogWrite pack their text into a single "legacy" variable and pass the template "{legacy}" at
 * Info severity, so LogClient's placeholder substitution makes that text the whole message.
 * GetMessageVariables supplies the expected variables for the check. As shown, it returns an empty
 * list, so any call with variables reports a mismatch, and a call without variables skips the
 * check.
 */
namespace VideoOS.Log.XPSM_en_US {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public class Legacy {

        /// <summary>
        /// Every forwarding method uses this client. The parameterless constructor creates it
        /// internally, where nothing outside can reach it to call Initialize, so its writes are
        /// discarded. To get output, pass an initialized client to the other constructor.
        /// </summary>
        private LogClient m_LogClient;

        public Legacy() {
            this.m_LogClient = new LogClient("en-US");
        }

        public Legacy(LogClient logClient) {
            this.m_LogClient = logClient;
        }

        public void SetServer(string server) {
            this.m_LogClient.SetServer(server);
        }

        public void SetServer(string server, string cacheID) {
            this.m_LogClient.SetServer(server, cacheID);
        }

        public void SetAuthentication(Authentication authentication) {
            this.m_LogClient.SetAuthentication(authentication);
        }

        public void SetCredentials(string username, string password) {
            this.m_LogClient.SetCredentials(username, password);
        }

        public void SetUserId(string userId) {
            this.m_LogClient.SetUserId(userId);
        }

        public void SetUserLocation(string userLocation) {
            this.m_LogClient.SetUserLocation(userLocation);
        }

        public void SetFileQueuePath(string path) {
            this.m_LogClient.SetFileQueuePath(path);
        }

        public void SetFileQueueFlushSize(int flushSize) {
            this.m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
            this.m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
            return this.m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
            return this.m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        public bool UploadCultureFile(string file, bool forceupload) {
            return this.m_LogClient.UploadCultureFile(file, forceupload);
        }

        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
            return this.m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        public void TrustCultureFiles() {
            this.m_LogClient.TrustCultureFiles();
        }

        public bool GetServerVersion(out int major, out int minor, out int revision) {
            return this.m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, System.DateTime timestamp, System.Collections.Hashtable vars, List<LogMessageUserField> fields) 
        {
            // Skips the check only when both the supplied and the expected variable sets are
            // empty. vars must be non-null.
            if (vars.Count > 0 || GetMessageVariables(Id).Count > 0)
            {

                System.Collections.ArrayList expectedVariables = GetMessageVariables(Id);
                    
                // check if we have the right vars
                if (vars.Count == expectedVariables.Count)
                {
                    // A match needs equal counts and every expected name present as a key in vars.
                    // Missing or extra keys change the count and fail first.
                    bool match = true;
                    foreach (object entry in expectedVariables)
                    {
                        if (!(vars.ContainsKey(entry)))
                        {
                            match = false;
                            break;
                        }
                    }
                    
                    // all match
                    if (match)
                    {
                        return;
                    }
                }

                // some wrong vars
                Hashtable logVars = new Hashtable();
                // Example: Id "X" with vars {a=1} and no expected variables appends "supplied
                // variables are : <a=1>" and then " but no variables was expected." to this text.
                string LogVarsText = "Arguments supplied for message - legacy id = '" + Id + "' - did not match definition";

                if (vars.Count > 0)
                {
                    LogVarsText = LogVarsText + "supplied variables are : <" + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value)) + ">";
                }

                if (expectedVariables.Count > 0)
                {
                    LogVarsText = LogVarsText + " expected variables are : <" + expectedVariables.ToString() + ">";
                }
                else
                {
                    LogVarsText = LogVarsText + " but no variables was expected.";
                }

                logVars.Add("legacy", LogVarsText);
                // Logged at Info through the "{legacy}" template, so the built text becomes the
                // message. messageId and the descriptive fields are passed empty.
                m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp,
                    "", "", "", "", "", "", 
                    Status.StatusQuo, Severity.Info, "", "{legacy}", "en-US", logVars, fields);
            }
        }

        public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, System.DateTime timestamp, System.Collections.Hashtable vars, List<LogMessageUserField> fields) 
        {
            // The check may add its own mismatch entry, but it never stops the write below.
            ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);

            // default log - unknown message
            Hashtable logVars = new Hashtable();
            // Lists every supplied variable as key=value in Hashtable enumeration order, which is
            // not insertion order. Example: Id "X" with vars {a=1} gives "Unknown message - legacy
            // id = 'X' values are : a=1".
            string LogVarsText = "Unknown message - legacy id = '" + Id + "' values are : " + string.Join(", ", vars.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value));

            logVars.Add("legacy", LogVarsText);
            // Always written, so a call with variables produces two Info entries: the mismatch
            // entry and this one.
            m_LogClient.LogWrite(token, "", objId, objName, objLocationId, objLocationName, timestamp, 
                "", "", "", "", "", "", 
                Status.StatusQuo, Severity.Info, "", "{legacy}", "en-US", logVars, fields);

        }

        public System.Collections.ArrayList GetMessageVariables(string Id)
        {
            // Returns a new list on each call. ValidateMessage calls this method up to twice.
            System.Collections.ArrayList result = new System.Collections.ArrayList();

            return result;
        }
    }
}
