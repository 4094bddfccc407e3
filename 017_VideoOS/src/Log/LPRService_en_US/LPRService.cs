using System;
using System.Collections;
using VideoOS.Log;

namespace VideoOS.Log.LPRService_en_US
{
    #region Definition of category for enumerator based lookups here

    /// <summary>
    /// Lookup - must match the enumeration "LPRServiceCategories"
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public enum uecategory
    {
        LPRList,
        LPRSearch
    }

    #endregion

    #region Definition of group for enumerator based lookups here
    
    /// <summary>
    /// Lookup - must match the enumeration "LPRServiceGroup"
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public enum uegroup
    {
        Audit
    }

    #endregion

    #region Definition of SourceType for enumerator based lookups here

    /// <summary>
    /// Lookup - must match the enumeration "LPRServiceSourceType"
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public enum ueSourceType
    {
        /// <summary>
        /// The LPR Server service
        /// </summary>
        LPRService,
        /// <summary>
        /// The client application that uses LPR services
        /// </summary>
        LPRClient
    }

    #endregion

    #region Definition of ListType for enumerator based lookups here

    /// <summary>
    /// Lookup - must match the enumeration "LPRServiceListType"
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public enum ueListType
    {
        /// <summary>
        /// Edit LPR license plate list
        /// </summary>
        Edit_LPR_license_plate_list,
        /// <summary>
        /// Search LPR events
        /// </summary>
        Search_LPR_events
    }
    
    #endregion

    #region Definition of ResourceType for enumerator based lookups here

    /// <summary>
    /// Lookup - must match the enumeration "LPRServiceResourceType"
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public enum ueResourceType
    {
        /// <summary>
        /// License Plate Recognition
        /// </summary>
        LPR
    }

    #endregion


    #region Service
    
    /// <summary>
    /// Version 1.0.213.3 of the class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public class Legacy {

        private LogClient m_LogClient;
        public Legacy() {
            m_LogClient = new LogClient("en-US");
        }

        public Legacy(LogClient logClient) {
            m_LogClient = logClient;
        }

        public void SetServer(string server) {
            m_LogClient.SetServer(server);
        }
        
        public void SetServer(string server, string cacheID) {
            m_LogClient.SetServer(server, cacheID);
        }

        public void SetAuthentication(Authentication authentication) {
            m_LogClient.SetAuthentication(authentication);
        }

        public void SetCredentials(string username, string password) {
            m_LogClient.SetCredentials(username, password);
        }

        public void SetUserId(string userId) {
            m_LogClient.SetUserId(userId);
        }

        public void SetUserLocation(string userLocation) {
            m_LogClient.SetUserLocation(userLocation);
        }

        public void SetFileQueuePath(string path) {
            m_LogClient.SetFileQueuePath(path);
        }

        public void SetFileQueueFlushSize(int flushSize) {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }
        
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        public bool UploadCultureFile(string file, bool forceupload) {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Trust all currently installed cultures - originating from the server (use if no central culture update is possible)
        /// </summary>
        public void TrustCultureFiles() {
            m_LogClient.TrustCultureFiles();
        }

        public bool GetServerVersion(out int major, out int minor, out int revision) {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

        #region Log translations

        public void ValidateMessage(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields) {
            if (vars.Count > 0 || GetMessageVariables(Id).Count > 0) {
                System.Collections.ArrayList messageExpectedVariables = GetMessageVariables(Id);
                
                if (vars.Count == messageExpectedVariables.Count) {
                    bool ok = true;
                    System.Collections.IEnumerator e = messageExpectedVariables.GetEnumerator();
                    while (e.MoveNext()) {
                        if (!vars.ContainsKey(e)) {
                            ok = false;
                            break;
                        }
                    }
                    if (ok) {
                        return;
                    }
                }
                System.Collections.Hashtable exceptionvars = new System.Collections.Hashtable();
                string exceptionmsg = @"Arguments supplied for message - legacy id = '" + Id + @"' - did not match definition";
                if (vars.Count > 0) {
                    exceptionmsg = exceptionmsg + @"supplied variables are : <" + FormatVars(vars) + ">";
                }
                if (messageExpectedVariables.Count > 0) {
                    exceptionmsg = exceptionmsg + @" expected variables are : <" + messageExpectedVariables.ToString() + ">";
                } else {
                    exceptionmsg = exceptionmsg + @" but no variables was expected.";
                }
                
                exceptionvars.Add("legacy", exceptionmsg);
                m_LogClient.LogWrite(token, @"", objId, objName, objLocationId, objLocationName, timestamp, @"", @"", @"", @"", @"", @"", Status.StatusQuo, Severity.Info, @"", @"{legacy}", @"en-US", exceptionvars, fields);
            }
        }
        
        public void LogWrite(string Id, string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, Hashtable vars, System.Collections.Generic.List<LogMessageUserField> fields) {
            ValidateMessage(Id, token, objId, objName, objLocationId, objLocationName, timestamp, vars, fields);
            System.Collections.Hashtable unknownVar = new System.Collections.Hashtable();
            string unknownMsg = "Unknown message - legacy id = '" + Id + "' values are : " + FormatVars(vars);
            unknownVar.Add("legacy", unknownMsg);
            
            m_LogClient.LogWrite(token, @"", objId, objName, objLocationId, objLocationName, timestamp, @"", @"", @"", @"", @"", @"", Status.StatusQuo, Severity.Info, @"", @"{legacy}", @"en-US", unknownVar, fields);
        }

        private static string FormatVars(Hashtable vars) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DictionaryEntry de in vars) {
                sb.Append(de.Key).Append('=').Append(de.Value).Append("; ");
            }
            return sb.ToString();
        }

        #region Variable legacy setup

        /// <summary>
        /// Lookup variables for variable translation for this class
        /// </summary>
        public System.Collections.ArrayList GetMessageVariables(string Id) {
            System.Collections.ArrayList legacyvariables = new System.Collections.ArrayList();
            return legacyvariables;
        }
        #endregion


        #endregion
    }

    /// <summary>
    /// Version 1.0.213.3 of the class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public class LPRService {

        private LogClient m_LogClient;
        public LPRService() {
            m_LogClient = new LogClient("en-US");
        }

        public LPRService(LogClient logClient) {
            m_LogClient = logClient;
        }

        public void SetServer(string server) {
            m_LogClient.SetServer(server);
        }
        
        public void SetServer(string server, string cacheID) {
            m_LogClient.SetServer(server, cacheID);
        }

        public void SetAuthentication(Authentication authentication) {
            m_LogClient.SetAuthentication(authentication);
        }

        public void SetCredentials(string username, string password) {
            m_LogClient.SetCredentials(username, password);
        }

        public void SetUserId(string userId) {
            m_LogClient.SetUserId(userId);
        }

        public void SetUserLocation(string userLocation) {
            m_LogClient.SetUserLocation(userLocation);
        }

        public void SetFileQueuePath(string path) {
            m_LogClient.SetFileQueuePath(path);
        }

        public void SetFileQueueFlushSize(int flushSize) {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }
        
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        public bool UploadCultureFile(string file, bool forceupload) {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Trust all currently installed cultures - originating from the server (use if no central culture update is possible)
        /// </summary>
        public void TrustCultureFiles() {
            m_LogClient.TrustCultureFiles();
        }

        public bool GetServerVersion(out int major, out int minor, out int revision) {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

                            [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                        public class Service {

                private LogClient m_LogClient;
                public Service() {
                    m_LogClient = new LogClient("en-US");
                }

                public Service(LogClient logClient) {
                    m_LogClient = logClient;
                }

                public void SetServer(string server) {
                    m_LogClient.SetServer(server);
                }
        
                public void SetServer(string server, string cacheID) {
                    m_LogClient.SetServer(server, cacheID);
                }

                public void SetAuthentication(Authentication authentication) {
                    m_LogClient.SetAuthentication(authentication);
                }

                public void SetCredentials(string username, string password) {
                    m_LogClient.SetCredentials(username, password);
                }

                public void SetUserId(string userId) {
                    m_LogClient.SetUserId(userId);
                }

                public void SetUserLocation(string userLocation) {
                    m_LogClient.SetUserLocation(userLocation);
                }

                public void SetFileQueuePath(string path) {
                    m_LogClient.SetFileQueuePath(path);
                }

                public void SetFileQueueFlushSize(int flushSize) {
                    m_LogClient.SetFileQueueFlushSize(flushSize);
                }

                public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
                    m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
                }
        
                public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
                    return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
                }

                public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
                    return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
                }

                public bool UploadCultureFile(string file, bool forceupload) {
                    return m_LogClient.UploadCultureFile(file, forceupload);
                }

                public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
                    return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
                }

                /// <summary>
                /// Trust all currently installed cultures - originating from the server (use if no central culture update is possible)
                /// </summary>
                public void TrustCultureFiles() {
                    m_LogClient.TrustCultureFiles();
                }

                public bool GetServerVersion(out int major, out int minor, out int revision) {
                    return m_LogClient.GetServerVersion(out major, out minor, out revision);
                }

                
                public void ServiceStarted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType) {
                    Hashtable vars = new Hashtable();
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "EventType";
                            field.Type = "string";
                            field.Value = EventType;
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRService","Service","","System","",Status.Success,Severity.Info,"ServiceStarted","The LPR Server service has started.", "en-US", vars, fields);
                }


                public void ServiceStopped(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType) {
                    Hashtable vars = new Hashtable();
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "EventType";
                            field.Type = "string";
                            field.Value = EventType;
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRService","Service","","System","",Status.Success,Severity.Info,"ServiceStopped","The LPR Server service has stopped.", "en-US", vars, fields);
                }


                public void VideoSourceStateChangedToOK(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType) {
                    Hashtable vars = new Hashtable();
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "EventType";
                            field.Type = "string";
                            field.Value = EventType;
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRService","Service","","System","",Status.Success,Severity.Info,"VideoSourceStateChangedToOK","The LPR camera state has been changed to 'OK'.", "en-US", vars, fields);
                }


                public void VideoSourceStateChangedToWarning(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType) {
                    Hashtable vars = new Hashtable();
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "EventType";
                            field.Type = "string";
                            field.Value = EventType;
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRService","Service","","System","",Status.Success,Severity.Info,"VideoSourceStateChangedToWarning","The LPR camera state has been changed to 'Warning'.", "en-US", vars, fields);
                }


                public void VideoSourceStateChangedToError(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, string EventType) {
                    Hashtable vars = new Hashtable();
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "EventType";
                            field.Type = "string";
                            field.Value = EventType;
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "Service", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRService","Service","","System","",Status.Success,Severity.Info,"VideoSourceStateChangedToError","The LPR camera state has been changed to 'Error'.", "en-US", vars, fields);
                }

            }

    }


    #endregion


    #region Client
    /// <summary>
    /// Version 1.0.213.3 of the class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                public class LPRClient {

        private LogClient m_LogClient;
        public LPRClient() {
            m_LogClient = new LogClient("en-US");
        }

        public LPRClient(LogClient logClient) {
            m_LogClient = logClient;
        }

        public void SetServer(string server) {
            m_LogClient.SetServer(server);
        }
        
        public void SetServer(string server, string cacheID) {
            m_LogClient.SetServer(server, cacheID);
        }

        public void SetAuthentication(Authentication authentication) {
            m_LogClient.SetAuthentication(authentication);
        }

        public void SetCredentials(string username, string password) {
            m_LogClient.SetCredentials(username, password);
        }

        public void SetUserId(string userId) {
            m_LogClient.SetUserId(userId);
        }

        public void SetUserLocation(string userLocation) {
            m_LogClient.SetUserLocation(userLocation);
        }

        public void SetFileQueuePath(string path) {
            m_LogClient.SetFileQueuePath(path);
        }

        public void SetFileQueueFlushSize(int flushSize) {
            m_LogClient.SetFileQueueFlushSize(flushSize);
        }

        public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
            m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
        }
        
        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
        }

        public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
        }

        public bool UploadCultureFile(string file, bool forceupload) {
            return m_LogClient.UploadCultureFile(file, forceupload);
        }

        public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
            return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
        }

        /// <summary>
        /// Trust all currently installed cultures - originating from the server (use if no central culture update is possible)
        /// </summary>
        public void TrustCultureFiles() {
            m_LogClient.TrustCultureFiles();
        }

        public bool GetServerVersion(out int major, out int minor, out int revision) {
            return m_LogClient.GetServerVersion(out major, out minor, out revision);
        }

                            [System.CodeDom.Compiler.GeneratedCodeAttribute("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
                        public class Client {

                private LogClient m_LogClient;
                public Client() {
                    m_LogClient = new LogClient("en-US");
                }

                public Client(LogClient logClient) {
                    m_LogClient = logClient;
                }

                public void SetServer(string server) {
                    m_LogClient.SetServer(server);
                }
        
                public void SetServer(string server, string cacheID) {
                    m_LogClient.SetServer(server, cacheID);
                }

                public void SetAuthentication(Authentication authentication) {
                    m_LogClient.SetAuthentication(authentication);
                }

                public void SetCredentials(string username, string password) {
                    m_LogClient.SetCredentials(username, password);
                }

                public void SetUserId(string userId) {
                    m_LogClient.SetUserId(userId);
                }

                public void SetUserLocation(string userLocation) {
                    m_LogClient.SetUserLocation(userLocation);
                }
                public void SetFileQueuePath(string path) {
                    m_LogClient.SetFileQueuePath(path);
                }

                public void SetFileQueueFlushSize(int flushSize) {
                    m_LogClient.SetFileQueueFlushSize(flushSize);
                }

                public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds) {
                    m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
                }
        
                public bool UploadCultureFiles(string directory, bool recursive, bool forceupload) {
                    return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
                }

                public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous) {
                    return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
                }

                public bool UploadCultureFile(string file, bool forceupload) {
                    return m_LogClient.UploadCultureFile(file, forceupload);
                }

                public bool UploadCultureFile(string file, bool forceupload, bool asynchronous) {
                    return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
                }

                /// <summary>
                /// Trust all currently installed cultures - originating from the server (use if no central culture update is possible)
                /// </summary>
                public void TrustCultureFiles() {
                    m_LogClient.TrustCultureFiles();
                }

                public bool GetServerVersion(out int major, out int minor, out int revision) {
                    return m_LogClient.GetServerVersion(out major, out minor, out revision);
                }

                
                public void LPRListsAdd(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName) {
                    Hashtable vars = new Hashtable();
                    vars.Add("plateName", plateName);
                    vars.Add("listName", listName);
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "ListType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueListType), ListType);
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRClient","Client","","Audit","Edit_LPR_license_plate_list",Status.Success,Severity.Info,"LPRListsAdd","License plate: {plateName} added to LPR license plate list: {listName}.", "en-US", vars, fields);
                }


                public void LPRListsDelete(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName) {
                    Hashtable vars = new Hashtable();
                    vars.Add("plateName", plateName);
                    vars.Add("listName", listName);
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "ListType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueListType), ListType);
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRClient","Client","","Audit","Edit_LPR_license_plate_list",Status.Success,Severity.Info,"LPRListsDelete","License plate: {plateName} deleted from LPR license plate list: {listName}.", "en-US", vars, fields);
                }


                public void LPRListsSearch(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string plateName, string listName) {
                    Hashtable vars = new Hashtable();
                    vars.Add("plateName", plateName);
                    vars.Add("listName", listName);
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "ListType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueListType), ListType);
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "LPR license plate list", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRClient","Client","","Audit","Edit_LPR_license_plate_list",Status.Success,Severity.Info,"LPRListsSearch","Searched license plate: {plateName} in LPR license plate list: {listName}.", "en-US", vars, fields);
                }


                public void LPREventSearch(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, ueSourceType SourceType, ueListType ListType, string searchFilter) {
                    Hashtable vars = new Hashtable();
                    vars.Add("searchFilter", searchFilter);
                    
                    System.Collections.Generic.List<LogMessageUserField> fields = new System.Collections.Generic.List<LogMessageUserField>();
                            LogMessageUserField field;
                            field.FieldName = "SourceType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueSourceType), SourceType);
                            fields.Add(field);
                            field.FieldName = "ListType";
                            field.Type = "enum";
                            field.Value = Enum.GetName(typeof(ueListType), ListType);
                            fields.Add(field);
                            field.FieldName = "ResourceName";
                            field.Type = "string";
                            field.Value = "LPR event";
                            fields.Add(field);
                            field.FieldName = "ResourceType";
                            field.Type = "enum";
                            field.Value = "LPR";
                            fields.Add(field);

                    m_LogClient.LogWrite(token, "LPR event search", objId, objName, objLocationId, objLocationName, timestamp, "4.0.14","LPRClient","Client","","Audit","LPRSearch",Status.Success,Severity.Info,"LPREventSearch","Searched license plate event with filter: {searchFilter}.", "en-US", vars, fields);
                }
            }
    }
    #endregion
}
