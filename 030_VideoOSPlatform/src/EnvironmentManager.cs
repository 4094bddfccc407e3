using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.Platform.Util;

namespace VideoOS.Platform
{
    /// <summary>
    /// The environment a plug-in runs in. Each host program (Smart Client, Management Client, Event Server,
    /// standalone SDK) subclasses it, sets <see cref="Instance"/> and supplies logging, exception handling
    /// and message routing; everything else has a working default here.
    /// </summary>
    public abstract class EnvironmentManager
    {
        /// <summary>
        /// Hints given when registering a receiver, telling the host how the receiver wants to be called.
        /// </summary>
        public enum MessageReceiverHint
        {
            /// <summary>No preference.</summary>
            None,
            /// <summary>Call the receiver on the sending thread.</summary>
            Synchronous,
            /// <summary>The receiver may be called on another thread.</summary>
            Asynchronous,
            /// <summary>Do not call the receiver asynchronously when it can be avoided.</summary>
            AvoidAsync,
            /// <summary>Only deliver messages sent to any topic, not ones sent to a specific destination.</summary>
            OnlyOnAnyTopic
        }

        private readonly Dictionary<string, string> _environmentOptions = new Dictionary<string, string>();

        /// <summary>
        /// The environment of this process, set by the host program before any plug-in is loaded.
        /// </summary>
        public static EnvironmentManager Instance { get; set; }

        /// <summary>
        /// A control created on the UI thread; hosts use it to marshal calls to that thread.
        /// </summary>
        public static Control ControlOnUI { get; set; }

        /// <summary>
        /// True where each item carries the UserContext (configuration) of the login it came from,
        /// false where the process has one Configuration.Instance.
        /// </summary>
        public static bool UsingUserContext { get; set; }

        /// <summary>
        /// Initialization common to all hosts: loads no plug-ins, only prepares the options.
        /// </summary>
        protected virtual void Init()
        {
            if (!_environmentOptions.ContainsKey(VideoOS.Platform.EnvironmentOptions.UsePing))
            {
                _environmentOptions[VideoOS.Platform.EnvironmentOptions.UsePing] = VideoOS.Platform.EnvironmentOptions.OptionYes;
            }
        }

        #region What every host must provide

        /// <summary>The kind of application the plug-in runs in.</summary>
        public abstract EnvironmentType EnvironmentType { get; }

        /// <summary>True when the host has logged on and the configuration is available.</summary>
        public abstract bool ApplicationLoggedOn { get; }

        /// <summary>All message ids known in this environment.</summary>
        public abstract List<string> MessageIdList { get; }

        /// <summary>Set to true to trace calls from the host into plug-ins.</summary>
        public abstract bool TraceFunctionCalls { get; set; }

        /// <summary>Writes a line to the host's log.</summary>
        public abstract void Log(string nameOfClass, bool error, string where, string text, params object[] args);

        /// <summary>Logs an exception.</summary>
        public abstract void ExceptionHandler(string where, Exception exception);

        /// <summary>Logs an exception, naming the class it came from.</summary>
        public abstract void ExceptionHandler(string nameOfClass, string where, Exception exception);

        /// <summary>Logs an exception and shows it to the user where the host has a UI.</summary>
        public abstract void ExceptionDialog(string where, Exception exception);

        /// <summary>Logs an exception and shows it to the user where the host has a UI.</summary>
        public abstract void ExceptionDialog(string nameOfClass, string where, Exception exception);

        /// <summary>Registers a receiver for the messages that match the filter; returns the object to unregister with.</summary>
        public abstract object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter);

        /// <summary>Removes a registration made by RegisterReceiver.</summary>
        public abstract void UnRegisterReceiver(object registeredReceiver);

        /// <summary>Sends a message and waits for the answers of all receivers.</summary>
        public abstract Collection<object> SendMessage(Message message, FQID destination, FQID sender);

        /// <summary>Sends a message without waiting for the receivers.</summary>
        public abstract void PostMessage(Message message, FQID destination, FQID sender);

        #endregion

        #region Defaults that hosts may override

        /// <summary>The mode the host runs in; a plug-in switches the client between live and playback.</summary>
        public virtual Mode Mode { get; set; } = Mode.ClientLive;

        /// <summary>The name of the host product.</summary>
        public virtual string EnvironmentProduct
        {
            get { return EnvironmentType.ToString(); }
        }

        /// <summary>The license of the system logged on to, null when there is none.</summary>
        public virtual SystemLicense SystemLicense
        {
            get { return null; }
        }

        /// <summary>Tells if the host has a capability; a host without the list has none.</summary>
        public virtual bool HasCapability(string capability)
        {
            return false;
        }

        /// <summary>The site currently logged on to.</summary>
        public virtual FQID CurrentSite
        {
            get { return Configuration.Instance?.ServerFQID; }
        }

        /// <summary>The top site of the hierarchy logged on to.</summary>
        public virtual FQID MasterSite
        {
            get { return CurrentSite; }
        }

        /// <summary>The site item with the given server id, or null.</summary>
        public virtual Item GetSiteItem(Guid id)
        {
            return null;
        }

        /// <summary>The site item of the given FQID, or null.</summary>
        public virtual Item GetSiteItem(FQID fqid)
        {
            return fqid == null ? null : GetSiteItem(fqid.ServerId.Id);
        }

        /// <summary>
        /// The plug-ins loaded in this environment (a new list at each call, so callers may change it).
        /// </summary>
        public virtual List<PluginDefinition> AllPluginDefinitions
        {
            get
            {
                List<PluginDefinition> result = new List<PluginDefinition>();
                foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                {
                    result.Add(pluginDefinition);
                }
                return result;
            }
        }

        /// <summary>Whether the configuration-changed polling service runs; hosts that have one override this.</summary>
        public virtual bool EnableConfigurationChangedService { get; set; }

        /// <summary>Logs a line.</summary>
        public virtual void Log(bool writeToConsole, string where, string text)
        {
            Log(null, writeToConsole, where, text, null);
        }

        /// <summary>Logs a line with format arguments.</summary>
        public virtual void Log(bool error, string where, string text, params object[] args)
        {
            Log(null, error, where, text, args);
        }

        /// <summary>Registers a receiver with a hint on how it wants to be called; hosts that ignore hints register it plainly.</summary>
        public virtual object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter, MessageReceiverHint hint)
        {
            return RegisterReceiver(messageReceiver, messageFilter);
        }

        /// <summary>Sends a message to a destination.</summary>
        public virtual Collection<object> SendMessage(Message message, FQID destination)
        {
            return SendMessage(message, destination, null);
        }

        /// <summary>Sends a message to all receivers.</summary>
        public virtual Collection<object> SendMessage(Message message)
        {
            return SendMessage(message, null, null);
        }

        /// <summary>Posts a message to a destination.</summary>
        public virtual void PostMessage(Message message, FQID destination)
        {
            PostMessage(message, destination, null);
        }

        /// <summary>Posts a message to all receivers.</summary>
        public virtual void PostMessage(Message message)
        {
            PostMessage(message, null, null);
        }

        #endregion

        #region State kept for the host and its plug-ins

        /// <summary>Options of the environment, such as those named in <see cref="VideoOS.Platform.EnvironmentOptions"/>.</summary>
        public Dictionary<string, string> EnvironmentOptions
        {
            get { return _environmentOptions; }
        }

        /// <summary>Fired by <see cref="FireEnvironmentOptionsChangedEvent"/> after options were changed.</summary>
        public event EventHandler EnvironmentOptionsChangedEvent;

        /// <summary>Tells listeners that <see cref="EnvironmentOptions"/> changed.</summary>
        public void FireEnvironmentOptionsChangedEvent()
        {
            EnvironmentOptionsChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The credential used for logging on.</summary>
        public NetworkCredential LoginNetworkCredential { get; set; }

        /// <summary>The credential cache used for logging on.</summary>
        public CredentialCache LoginCredentialCache { get; set; }

        /// <summary>How the user logged on, e.g. "Basic", "Windows" or "External".</summary>
        public string LoginAuthType { get; set; }

        /// <summary>The license manager of the system logged on to.</summary>
        public LicenseManager LicenseManager { get; set; }

        /// <summary>True while the host runs the Init of its plug-ins.</summary>
        public bool PluginInitializationInProgress { get; set; }

        /// <summary>True when the Smart Client works on offline (exported) data.</summary>
        public bool SmartClientInOfflineMode { get; set; }

        /// <summary>The folder of the offline data, when <see cref="SmartClientInOfflineMode"/>.</summary>
        public string SmartClientOfflineDirectory { get; set; }

        /// <summary>Traces messages that pass the message communication.</summary>
        public bool TraceMessageCommunication { get; set; }

        /// <summary>Traces each SendMessage and PostMessage with its receivers.</summary>
        public bool TraceSendDetails { get; set; }

        /// <summary>Measures the time the receivers of SendMessage and PostMessage take.</summary>
        public bool MeasureSendPostHandlers { get; set; }

        /// <summary>Logs telemetry data in the debug log.</summary>
        public bool DebugTelemetryLoggingEnabled { get; set; }

        /// <summary>Logs a call into a plug-in, when <see cref="TraceFunctionCalls"/> is set.</summary>
        public void TraceCallToPlugin(string pluginName, string method)
        {
            if (TraceFunctionCalls)
            {
                Log(false, "Plugin call", string.Format(CultureInfo.InvariantCulture, "{0}.{1}", pluginName, method));
            }
        }

        #endregion
    }
}
