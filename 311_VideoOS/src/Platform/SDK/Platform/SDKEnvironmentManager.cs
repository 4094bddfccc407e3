using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.MessageClient;
using VideoOS.Platform.Common.Telemetry;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Server;
using VideoOS.Platform.SDK.Telemetry;
using VideoOS.Platform.UI;
using VideoOS.Platform.Util;
using VideoOS.Telemetry;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace VideoOS.Platform.SDK.Platform
{
    internal class SDKEnvironmentManager : EnvironmentManager, ISDKEnvironmentManager
    {
        public static ClientControl ClientControl => ClientControl.Instance;

        private readonly List<RegistreredReceiver> _messageFilter = new List<RegistreredReceiver>();
        private MessageManager _messageManager;

        private Mode _mode = Mode.ClientSetup;
        private bool _applicationLoggedOn;
        private bool _hasTopLevelErrorBeenLogged;

        private VideoOS.Platform.SDK.Config.SiteInfoManager _siteInfoManager = new SiteInfoManager();

        void ISDKEnvironmentManager.SDKEnvironmentManagerInitialize()
        {
            SDKEnvironmentManagerInitialize(false);
        }

        internal void SDKEnvironmentManagerInitialize(bool multiuser)
        {
            // Init runs first so the options below overwrite any defaults it sets.
            // ConnectionCheckTimeout is the only option that keeps an existing value.
            Init();
            UsingUserContext = multiuser;
            Migration.NewEventMigrate = false; // new events are OFF by default
            InternalConfigService.Instance = new SDKInternalConfigService();
            InternalMessagesClientFactory.Instance = new SdkMessagesClientFactory();
            _messageManager = new MessageManager();
            EnvironmentOptions["DualItemHierarchy"] = "Yes";
            EnvironmentOptions["ToolkitFork"] = "Yes";
            EnvironmentOptions["UsePing"] = "No";
            EnvironmentOptions["UseControlForMessaging"] = "Yes";
            EnvironmentOptions["CompanyNameFolder"] = "Calbevia";
            // With "2,2" versus "2,1", 64-bit processes get more decoder threads, because 32-bit
            // processes risk running out of virtual memory.
            EnvironmentOptions["SoftwareDecodingThreads"] = GetDecoderThreadsDefault();
            if (!EnvironmentOptions.ContainsKey("ConnectionCheckTimeout"))
            {
                EnvironmentOptions["ConnectionCheckTimeout"] = ConnectionCheck.DefaultTimeout.ToString();
            }
            EnvironmentOptions["UseRestApiCaching"] = "Yes";

            // Initialize the TelemetryManager if not already present
            if (VideoOS.Platform.ClientControl.Instance == null)
            {
                var telemetryKeyProvider = new TelemetryKeyProvider();
                var telemetryEnabler = new DRARIVELTelemetryEnabler();
                var telemetryManager = new TelemetryManager(new SDKTelemetryLogger(EnvironmentManager.Instance.DebugTelemetryLoggingEnabled), telemetryKeyProvider, telemetryEnabler);
                VideoOS.Platform.ClientControl.Instance = new TelemetryClientControl("SDK", telemetryManager);
            }
        }

        /// <summary>
        /// Return the default software decoding threads setting, depending on whether execution is in 64 bit mode
        /// </summary>
        public static string GetDecoderThreadsDefault()
        {
            // For more CPU's - set the amount pr decoder, but first verify that the process is running in 64 bit, so we dont run out of virtual memory
            if (System.Environment.Is64BitProcess)
                return "2,2";
            return "2,1";
        }

        bool ISDKEnvironmentManager.ApploggedState
        {
            set { _applicationLoggedOn = value; }
        }

        void ISDKEnvironmentManager.Logout(ServerId serverId)
        {
            _messageManager.Logout(serverId);
            SecurityAccess.Logoff();
        }

        void ISDKEnvironmentManager.LogoutAll()
        {
            _messageManager.LogoutAll();
            SecurityAccess.Logoff();
        }

        public void InitializeUIFramework(IDictionary<string, System.Windows.Media.Color> brandColors)
        {
            ThemeManager.Init(brandColors);
        }

        public void TelemetryFlush()
        {
            // Use ClientControl.Instance which can be EnvironmentManager.ClientControl
            ClientControl.TelemetryClient.FlushWithMaximumWait(600);
        }

        public Control TopLevelControl
        {
            get
            {
                // Messages are marshalled through the first open form. With no form open, or the
                // option not set to "Yes", this is null and SendMessage and PostMessage run
                // receivers on the caller's thread.
                if (EnvironmentOptions["UseControlForMessaging"] == "Yes")
                {
                    if (Application.OpenForms != null && Application.OpenForms.Count > 0)
                        return Application.OpenForms[0];
                }

                if (!_hasTopLevelErrorBeenLogged)
                {
                    _hasTopLevelErrorBeenLogged = true;
                }
                return null;
            }
        }

        public override Mode Mode
        {
            get { return _mode; }
            set
            {
                // ModeChangedIndication is posted only on a real change, so setting the same mode
                // twice raises no message.
                if (_mode != value)
                {
                    _mode = value;
                    PostMessage(new Message(MessageId.System.ModeChangedIndication, value));
                }
            }
        }

        public override bool ApplicationLoggedOn
        {
            get { return _applicationLoggedOn; }
        }

        public override EnvironmentType EnvironmentType
        {
            get
            {
                if (EnvironmentOptions.ContainsKey("TESTENVIRONMENT"))
                {
                    // Parsing ignores case. An unparsable value falls back to Standalone, as if no
                    // test setting were present.
                    if (Enum.TryParse(EnvironmentOptions["TESTENVIRONMENT"], true, out EnvironmentType et))
                        return et;
                }
                return EnvironmentType.Standalone;
            }
        }

        public override string EnvironmentProduct =>
            string.Format(CultureInfo.InvariantCulture, "PRIBEZO v{0}.{1}", "26", "2");

        public override bool TraceFunctionCalls { get; set; }

        /// <summary>
        /// When true, Log writes debug (non-error) messages too.
        /// </summary>
        public bool DebugLoggingEnabled { get; set; }

        public override List<PluginDefinition> AllPluginDefinitions
        {
            get { return PlatformManager.PlatformContentTypes(); }
        }

        public override bool EnableConfigurationChangedService
        {
            get { return _configurationChangedService != null; }
            // Enabling twice keeps the one existing service, and disabling closes it and clears
            // the reference so it can be enabled again.
            set
            {
                if (value)
                {
                    if (_configurationChangedService == null)
                    {
                        _configurationChangedService = new ConfigurationChangedService()
                        {
                            CheckInterval = 60
                        };
                        _configurationChangedService.Init();
                    }
                }
                else
                {
                    if (_configurationChangedService != null)
                    {
                        _configurationChangedService.Close();
                        _configurationChangedService = null;
                    }
                }
            }
        }

        private ConfigurationChangedService _configurationChangedService;

        public Item GetSiteItem(Guid id, UserContext userContext)
        {
            SiteInfo site = _siteInfoManager.GetSite(id, userContext);
            // The ServerId is rebuilt from the site URI host and port, so a GUID with no known
            // site gives null rather than an item.
            if (site != null)
                return new SiteServerItem(new ServerId(site.ServerType, site.ServerUri.DnsSafeHost, site.ServerUri.Port, site.Id), site, _siteInfoManager);
            return null;
        }

        public override Item GetSiteItem(Guid id)
        {
            return GetSiteItem(id, null);
        }

        public override Item GetSiteItem(FQID fqid)
        {
            return GetSiteItem(fqid.ServerId.Id, fqid.ServerId.UserContext);
        }

        /// <summary>
        /// Get the FQID of the Management Server
        /// </summary>
        public override FQID CurrentSite
        {
            get
            {
                return Configuration.Instance.ServerFQID;
            }
        }

        /// <summary>
        /// Get the FQID of the Master/Central Site
        /// </summary>
        public override FQID MasterSite
        {
            get
            {
                return Configuration.Instance.ServerFQID;
            }
        }

        /// <summary>
        /// Log a message. Non-error messages are only logged if Debug Logging is enabled using the <code>DebugLoggingEnabled</code> property.
        /// </summary>
        /// <param name="error">Denotes whether the message logged is an error</param>
        /// <param name="where">Indicated where the message is being logged</param>
        /// <param name="text">The message text</param>
        /// <param name="args">The arguments used to format the message if any arguments are used.</param>
        public override void Log(bool error, string where, string text, params object[] args)
        {
            Log("", error, where, text, args);
        }

        /// <summary>
        /// Log a message. Non-error messages are only logged if Debug Logging is enabled using the <code>DebugLoggingEnabled</code> property.
        /// </summary>
        /// <param name="nameOfClass">Indicates which class is creating the log entry</param>
        /// <param name="error">Denotes whether the message logged is an error</param>
        /// <param name="where">Indicated where the message is being logged</param>
        /// <param name="text">The message text</param>
        /// <param name="args">The arguments used to format the message if any arguments are used.</param>
        public override void Log(string nameOfClass, bool error, string where, string text, params object[] args)
        {
            // Non-error messages are dropped before any formatting unless debug logging is on.
            if (!error && !DebugLoggingEnabled) return;

            try
            {
                string tx = string.Format("{0}: {1} ({2})", error ? "Error" : "Debug", where, nameOfClass);
                // With null args the text is appended as is, so braces in it are safe. With args
                // it is used as a format string, and a bad placeholder throws FormatException,
                // which is caught below.
                if (args == null)
                {
                    Logger.DebugLog(tx + ": " + text);
                }
                else
                {
                    Logger.DebugLog(string.Format(tx + @":" + text, args));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception in Log:" + ex.Message);
                if (nameOfClass == null)
                    Trace.WriteLine("nameOfClass=null");
                else
                    Trace.WriteLine("nameOfClass=" + nameOfClass);
                if (where == null)
                    Trace.WriteLine("where=null");
                else
                    Trace.WriteLine("where=" + where);
                if (text == null)
                    Trace.WriteLine("text=null");
                else
                    Trace.WriteLine("text=" + text);
            }
        }

        /// <summary>
        /// Log an exception.
        /// Information about the exception is logged and a description of the message is found in the 'where' argument.
        /// </summary>
        /// <param name="where">Indicated where the message is being logged</param>
        /// <param name="exception">the exception object</param>
        public override void ExceptionHandler(string where, Exception exception)
        {
            string tx = string.Format("{0} ({1})", where, "");
            // A null args array is passed so the exception text, which may contain braces, is not
            // treated as a format string.
            Log(true, where, ExceptionToString(exception), null);
            Trace.WriteLine(where + tx + exception.Message + exception.StackTrace);
        }

        /// <summary>
        /// Log an exception.
        /// Information about the exception is logged and a description of the message is found in the 'where' argument.
        /// Where is the name of the method from where the error occurred
        /// </summary>
        /// <param name="nameOfClass">Indicates which class reports the exception</param>
        /// <param name="where">Describes where the exceptions occurred</param>
        /// <param name="exception">the exception object</param>
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception)
        {
            string tx = string.Format("{0} ({1})", where, nameOfClass);
            Log(nameOfClass, true, where, ExceptionToString(exception), null);
            Trace.WriteLine(where + tx + exception.Message + exception.StackTrace);
        }

        /// <summary>
        /// Show an exception.
        /// A MessageBox with the error information and the 'where' argument is presented to the users 
        /// </summary>
        /// <param name="where">Indicated where the exception occurred</param>
        /// <param name="exception">the exception object</param>
        public override void ExceptionDialog(string where, Exception exception)
        {
            string tx = string.Format("{0} ({1})", where, "");
            MessageBox.Show(tx + System.Environment.NewLine + exception.Message + System.Environment.NewLine + exception.StackTrace,
                "Exception",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Show an exception.
        /// Where is the name of the method from where the error occurred
        /// A MessageBox with the error information is presented to the users 
        /// </summary>
        /// <param name="nameOfClass">Indicates which class reports the exception</param>
        /// <param name="where">Indicated where the exception occurred</param>
        /// <param name="exception">the exception object</param>
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception)
        {
            string tx = string.Format("{0} ({1})", where, nameOfClass);
            MessageBox.Show(tx + System.Environment.NewLine + exception.Message + System.Environment.NewLine + exception.StackTrace,
                "Exception",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Register the <code>MessageReceiver</code>
        /// </summary>
        /// <param name="messageReceiver">the MessageReceiver which will raise the callback method, defined by the MessageReceiver signatur <code>MessageReceiver(Message message, object sender, object data)</code></param>
        /// <param name="messageFilter">the <code>MessageFilter</code> which will be used as the filter to select which messages will reach the receiver</param>
        /// <returns>An object refering to the registration, it can later be used for UnRegister</returns>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            RegistreredReceiver receiver = new RegistreredReceiver(messageReceiver, messageFilter);
            lock (_messageFilter)
            {
                _messageFilter.Add(receiver);
            }

            // Registering a MessageIdFilter that matches any configuration or license change id
            // turns on the polling ConfigurationChangedService, which has a 60 second interval.
            // Unregistering never turns it off again.
            MessageIdFilter filter = messageFilter as MessageIdFilter;
            if (filter != null)
            {
                if (filter.Match(new Message(MessageId.System.LicenseChangedIndication), null, null) ||
                    filter.Match(new Message("Server.ConfigurationChangedIndication"), null, null) ||
                    filter.Match(new Message(MessageId.System.SystemConfigurationChangedIndication), null, null))
                {
                    EnvironmentManager.Instance.EnableConfigurationChangedService = true;
                }
            }
            return receiver;
        }

        /// <summary>
        /// UnRegister a MessageReceiver that was previously registered
        /// </summary>
        /// <param name="registeredReceiver">The object previously received as response to a RegisterReceiver call</param>
        public override void UnRegisterReceiver(object registeredReceiver)
        {
            lock (_messageFilter)
            {
                RegistreredReceiver receiver = registeredReceiver as RegistreredReceiver;
                // An unknown or repeated handle is only logged, at debug level. No exception is
                // thrown, so unregistering twice is harmless.
                if (receiver != null && _messageFilter.Contains(receiver))
                {
                    _messageFilter.Remove((RegistreredReceiver)registeredReceiver);
                    receiver.Unregistered = true;
                }
                else
                {
                    Log(false, "UnRegisterReceiver", "Unable to find object to UnRegister", null);
                }
            }
        }

        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            Collection<object> ret = null;
            // Calls are marshalled to the UI thread only when the caller is off that thread, the
            // handle exists, and the id does not end in "Command" or "Request". Those two kinds
            // always run on the calling thread, so a receiver that blocks waiting on the UI thread
            // cannot deadlock a synchronous request. Invoke blocks until the receivers return and
            // hands back their collection.
            if (TopLevelControl != null && !TopLevelControl.IsDisposed && TopLevelControl.InvokeRequired &&
                TopLevelControl.IsHandleCreated &&
                !message.MessageId.EndsWith("Command") &&
                !message.MessageId.EndsWith("Request"))
            {
                // required to delegate messages to main thread, to avoid access to windows controls outside that thread.
                ret = TopLevelControl.Invoke(new ExecuteMessageDelegate(ExecuteMessage), message, destination, sender, "SendMessage") as Collection<object>;
            }
            else
            {
                ret = ExecuteMessage(message, destination, sender, "SendMessage") as Collection<object>;
            }
            return ret;
        }

        public override void PostMessage(Message message, FQID destination, FQID sender)
        {
            // Unlike SendMessage there is no InvokeRequired check, so an eligible message is
            // always queued through BeginInvoke, even from the UI thread itself. Receivers
            // therefore run after the current handler returns, never inline.
            if (TopLevelControl != null && !TopLevelControl.IsDisposed && TopLevelControl.IsHandleCreated &&
                !message.MessageId.EndsWith("Command") &&
                !message.MessageId.EndsWith("Request"))
            {
                // required to delegate messages to main thread, to avoid access to windows controls outside that thread.
                TopLevelControl.BeginInvoke(new ExecuteMessageDelegate(ExecuteMessage), message, destination, sender, "PostMessage");
            }
            else
            {
                ExecuteMessage(message, destination, sender, "PostMessage");
            }
        }

        private delegate object ExecuteMessageDelegate(Message message, FQID destination, FQID sender, string logMessage);

        private object ExecuteMessage(Message message, FQID destination, FQID sender, string logMessage)
        {
            Collection<object> retCollection = new Collection<object>();
            List<RegistreredReceiver> receiverList = new List<RegistreredReceiver>();
            lock (_messageFilter)
            {
                // find receivers with matching filters
                foreach (RegistreredReceiver receiver in _messageFilter)
                {
                    if (receiver.MessageFilter == null || receiver.MessageFilter.Match(message, destination,
                            sender))
                        receiverList.Add(receiver);
                }
            }

            // now send message to each receiver - loop separate from above, to avoid problems with recursive messages
            foreach (RegistreredReceiver receiver in receiverList)
            {
                try
                {
                    // A receiver removed after the snapshot is skipped here. UnRegisterReceiver
                    // sets Unregistered inside the lock, so it is not called again once that call
                    // has returned.
                    if (!receiver.Unregistered)
                    {
                        if (TraceFunctionCalls)
                            Log(false, logMessage, message.MessageId + " to " + receiver.MessageReceiver.Method.DeclaringType.Name + "." + receiver.MessageReceiver.Method.Name, null);

                        if (TraceSendDetails)
                        {
                            TraceClassContent(message.Data);
                        }

                        object ret = receiver.MessageReceiver(message, destination, sender);
                        if (TraceFunctionCalls)
                            Log(false, logMessage, message.MessageId + " to (Returned)" + receiver.MessageReceiver.Method.DeclaringType.Name + "." + receiver.MessageReceiver.Method.Name, null);

                        // Null results are dropped, so the collection count can be lower than the
                        // number of receivers called.
                        if (ret != null)
                        {
                            retCollection.Add(ret);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler(logMessage, ex);
                }
            }
            return retCollection;
        }

        private void TraceClassContent(object data)
        {
            if (data == null)
                return;
            if (data is DateTime)
            {
                LogDetail("Data contains DateTime=" + ((DateTime)data).ToString("yyyy-MM-dd HH:mm:ss.fff"));
            }
            else
            {
                LogDetail("Data contains " + data.GetType().Name);
                // Only public fields are listed, not properties. Each FQID is shown by its
                // ObjectId alone.
                foreach (FieldInfo fieldInfo in data.GetType().GetFields())
                {
                    object value = fieldInfo.GetValue(data);
                    if (value is DateTime)
                    {
                        LogDetail(fieldInfo.Name + " = " + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    }
                    else if (value is FQID)
                    {
                        LogDetail(fieldInfo.Name + " = " + ((FQID)value).ObjectId.ToString());
                    }
                    else
                    {
                        LogDetail(fieldInfo.Name + " = " + value);
                    }
                }
            }
        }

        private void LogDetail(string tx)
        {
            Log(false, "TraceDetail", "--- " + tx);
        }

        public override List<string> MessageIdList
        {
            get
            {
                // merge with any loaded plugins lists of Ids
                List<string> idList = new List<string>();
                // Plugin-defined ids come first, followed by the built-in MessageId ids.
                // Duplicates are kept.
                List<PluginDefinition> plugInDefinitions = PlatformManager.PlatformContentTypes();
                foreach (PluginDefinition pluginDefinition in plugInDefinitions)
                {
                    List<string> pdList = pluginDefinition.PluginDefinedMessageIds;
                    if (pdList != null)
                        idList.AddRange(pdList);
                }

                MessageId messageId = new MessageId();
                Type[] nestedTypes = messageId.GetType().GetNestedTypes();
                idList.AddRange(FindMessageIds(nestedTypes, ""));
                return idList;
            }
        }

        internal void CallPluginFunction(ViewItemPlugin clientPlugin, string function)
        {
            if (TraceFunctionCalls)
                Log(false, @"Calling:" + clientPlugin.Name, function);
        }

        private string ExceptionToString(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            // recursive add exception messages from all inner exceptions
            if (e.InnerException != null)
            {
                sb.Append(@"************** Inner Exception **************");
                sb.Append(System.Environment.NewLine);
                sb.Append(ExceptionToString(e.InnerException));
                sb.Append(System.Environment.NewLine);
                sb.Append(@"************** Outer Exception **************");
                sb.Append(System.Environment.NewLine);
            }
            sb.Append(@"Exception source:      ");
            // When Source or TargetSite is null, the message is printed in its place so the line
            // is never empty.
            sb.Append((e.Source == null) ? e.Message : e.Source);
            sb.Append(System.Environment.NewLine);
            sb.Append(@"Exception type:        ");
            sb.Append(e.GetType().FullName);
            sb.Append(System.Environment.NewLine);
            sb.Append(@"Exception message:     ");
            sb.Append(e.Message);
            sb.Append(System.Environment.NewLine);
            sb.Append(@"Exception target site: ");
            sb.Append((e.TargetSite == null) ? e.Message : e.TargetSite.Name);
            sb.Append(System.Environment.NewLine);
            if (e.StackTrace != null)
            {
                string stackTrace = e.StackTrace.ToString();
                sb.Append(stackTrace);
            }
            sb.Append(System.Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Ids are built from nested type paths, so a field F in nested class A.B gives "A.B.F".
        /// Deeper types are listed before the fields of their parent.
        /// </summary>
        private List<string> FindMessageIds(Type[] types, string preName)
        {
            List<string> idList = new List<string>();
            foreach (Type type in types)
            {
                string myName = preName + type.Name + ".";
                Type[] nestedTypes = type.GetNestedTypes();
                if (nestedTypes != null)
                    idList.AddRange(FindMessageIds(nestedTypes, myName));
                foreach (FieldInfo fieldInfo in type.GetFields())
                {
                    idList.Add(myName + fieldInfo.Name);
                }
            }
            return idList;
        }
    }
}
