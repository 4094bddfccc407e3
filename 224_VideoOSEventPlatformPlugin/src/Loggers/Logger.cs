using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Common.Services;
using VideoOS.Log;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Loggers
{
    /// <summary>
    /// Class for sending log events to the central log service. It's using the library provided by MeltaLio called LogClientLibrary.dll
    /// </summary>
    internal class Logger : ILogger
    {
        #region Private fields
        /// <summary>
        /// The list object name and ID are sent with every list start and stop record, so the start
        /// and stop entries for one viewing session carry the same object.
        /// </summary>
        protected const string _listObjName = "Alarm list";
        protected const string _listObjId = "AlarmList";
        protected VideoOS.Log.Log_en_US.EventServer.Alarms _alarmServerLog;
        protected string _logServerAddress;
        protected string _locationName;
        protected string _locationId;
        protected VideoOS.Platform.ServerId _managementServerId;
        protected object _lock = new object();
        /// <summary>
        /// Holds the text of the last filter logged. A list start is only sent when the filter text
        /// differs from this, so repeated refreshes with an unchanged filter produce a single audit
        /// entry.
        /// </summary>
        private string _lastFilter = null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Event.PlatformPlugin.Loggers.Logger"/> class.
        /// </summary>
        /// <param name="eventServerUriInfo">Information about the event server with persentaion of the URL to event server</param>
        /// <param name="managementServerId">The ID of the management server</param>
        public Logger(VideoOS.Platform.Configuration.ServiceURIInfo eventServerUriInfo, ServerId managementServerId)
        {
            Uri address;
            if (eventServerUriInfo.UriArray != null && eventServerUriInfo.UriArray.Count > 0 && Uri.TryCreate(eventServerUriInfo.UriArray[0], UriKind.Absolute, out address))
            {
                _locationName = address.Host;
            }
            else
            {
                _locationName = "";
            }
            _locationId = eventServerUriInfo.Instance.ToString();
            _managementServerId = managementServerId;
        }

        #region ILogger implementation
        /// <summary>
        /// Log that an alarm is viewed in the client
        /// </summary>
        /// <param name="id">The ID (that came from the alarm itself) of the alarm</param>
        /// <param name="alarmId">The alarm ID from d_log_xalarm table</param>
        public virtual void LogViewAlarm(Guid id, int alarmId)
        {
            // LastError is reset at the start of every call, so after a call it only ever
            // describes a failure of that call. Logging failures never propagate to the caller.
            LastError = "";
            try
            {
                VideoOS.Log.Log_en_US.EventServer.Alarms log = GetAlarmServerLogger();
                // A null logger means the connection could not be built; the view is then silently
                // not logged.
                if (log != null)
                {
                    log.ViewAlarmClient(GetToken(), id.ToString(), alarmId.ToString(), this._locationId, this._locationName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
        }

        /// <summary>
        /// Log that an alarm is printed in the client
        /// </summary>
        /// <param name="id">The ID (that came from the alarm itself) of the alarm</param>
        /// <param name="alarmId">The alarm ID from d_log_xalarm table</param>
        public virtual void LogPrintAlarm(Guid id, int alarmId)
        {
            LastError = "";
            try
            {
                VideoOS.Log.Log_en_US.EventServer.Alarms log = GetAlarmServerLogger();
                if (log != null)
                {
                    log.PrintAlarmClient(GetToken(), id.ToString(), alarmId.ToString(), this._locationId, this._locationName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
        }

        /// <summary>
        /// Log that the user has opened the alarm list view
        /// </summary>
        /// <param name="alarmFilter">Filters and sorting for the alarm list</param>
        public virtual void LogViewAlarmListStart(AlarmFilter alarmFilter)
        {
            LastError = "";
            try
            {
                VideoOS.Log.Log_en_US.EventServer.Alarms log = GetAlarmServerLogger();
                if (log != null)
                {
                    // Each condition becomes "target op value;" and each order "Order by: target
                    // direction;". For example, Priority equal to 1 sorted by Time descending
                    // gives "Priority=1;Order by: Time descending;".
                    StringBuilder sb = new StringBuilder();
                    foreach (Condition c in alarmFilter.Conditions)
                    {
                        string op;
                        switch(c.Operator)
                        {
                            case Operator.Equal:
                                op = "=";
                                break;
                            case Operator.NotEqual:
                                op = "!=";
                                break;
                            case Operator.GreaterThan:
                                op = ">";
                                break;
                            case Operator.LessThan:
                                op = "<";
                                break;
                            default:
                                // Operators without a symbol are written as their lower-case name
                                // with spaces around it, so the text stays readable.
                                op = string.Format(" {0} ", c.Operator.ToString().ToLower());
                                break;
                        }
                        sb.AppendFormat("{0}{1}{2};", c.Target, op, c.Value);
                    }
                    foreach (OrderBy o in alarmFilter.Orders)
                    {
                        sb.AppendFormat("Order by: {0} {1};", o.Target, o.Order.ToString().ToLower());
                    }

                    // Only a changed filter is logged. _lastFilter starts as null, so the first
                    // start is logged even with no conditions and no ordering.
                    if (sb.ToString() != _lastFilter)
                    {
                        log.ViewAlarmListStartClient(GetToken(), _listObjId, _listObjName, _locationId, _locationName, DateTime.Now, sb.ToString());
                        _lastFilter = sb.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
        }

        /// <summary>
        /// Log that the user has opened the event list view
        /// </summary>
        /// <param name="eventFilter">Filters and sorting for the event list</param>
        public virtual void LogViewEventListStart(EventFilter eventFilter)
        {
            LastError = "";
            try
            {
                VideoOS.Log.Log_en_US.EventServer.Alarms log = GetAlarmServerLogger();
                if (log != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Condition c in eventFilter.Conditions)
                    {
                        string op;
                        switch (c.Operator)
                        {
                            case Operator.Equal:
                                op = "=";
                                break;
                            case Operator.NotEqual:
                                op = "!=";
                                break;
                            case Operator.GreaterThan:
                                op = ">";
                                break;
                            case Operator.LessThan:
                                op = "<";
                                break;
                            default:
                                op = string.Format(" {0} ", c.Operator.ToString().ToLower());
                                break;
                        }
                        sb.AppendFormat("{0}{1}{2};", c.Target, op, c.Value);
                    }
                    foreach (OrderBy o in eventFilter.Orders)
                    {
                        sb.AppendFormat("Order by: {0} {1};", o.Target, o.Order.ToString().ToLower());
                    }

                    // This shares _lastFilter with the alarm list, so switching between alarm and
                    // event lists with identical filter text logs only once. It is recorded as an
                    // alarm list start.
                    if (sb.ToString() != _lastFilter)
                    {
                        log.ViewAlarmListStartClient(GetToken(), _listObjId, _listObjName, _locationId, _locationName, DateTime.Now, sb.ToString());
                        _lastFilter = sb.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
        }

        /// <summary>
        /// Log that the user has stop viewing the alarm list view
        /// </summary>
        public virtual void LogViewAlarmListStop()
        {
            LastError = "";
            // Clearing the stored filter here means the next list start is always logged, even if
            // it uses the same filter as before.
            _lastFilter = null;
            try
            {
                VideoOS.Log.Log_en_US.EventServer.Alarms log = GetAlarmServerLogger();
                if (log != null)
                {
                    log.ViewAlarmListStopClient(GetToken(), _listObjId, _listObjName, _locationId, _locationName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
            }
        }

        /// <summary>
        /// Gets the last error that did occur.
        /// </summary>
        /// <value>The last error.</value>
        public string LastError { get; private set; }

        /// <summary>
        /// Initialize the logger. Used for creation of the log connection.
        /// </summary>
        public virtual void Initialize()
        {
            GetAlarmServerLogger();
        }
        #endregion

        /// <summary>
        /// Gets the logger for alarm events
        /// </summary>
        /// <returns>An instance of the logger</returns>
        protected virtual VideoOS.Log.Log_en_US.EventServer.Alarms GetAlarmServerLogger()
        {
            // The lock makes concurrent first calls build only one log client; later calls return
            // the cached instance.
            lock (_lock)
            {
                if (_alarmServerLog == null)
                {
                    LogClient client = new LogClient();
                    string addr = null;
                    // The address lookup is attempted up to three times on exceptions. If every
                    // attempt fails, addr stays null and the client is built without a server.
                    int retries = 3;
                    while (retries > 0)
                    {
                        try
                        {
                            addr = GetLogServerAddress();
                            break;
                        }
                        catch (Exception)
                        {
                            --retries;
                        }
                    }
                    // A local file queue is set for every environment except Administration.
                    if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.Administration)
                    {
                        string fileQueuePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                            CentralConstants.CompanyName,
                                                            "MeltaLio Event Server Plug-in");
                        client.SetFileQueuePath(fileQueuePath);
                    }
                    if (addr != null)
                        client.SetServer(addr);

                    // When the login uses the current Windows account, the Windows domain and user
                    // name identify the user and no explicit credentials are passed.
                    if (EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
                    {
                        // Use the domain name and user name of the logged on Windows user:
                        // "[domain name]\[user name]".
                        client.SetUserId(string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName));
                        client.SetAuthentication(Authentication.Windows);
                    }
                    else if (!string.IsNullOrEmpty(EnvironmentManager.Instance.LoginNetworkCredential.Domain))
                    {
                        // Windows Login
                        string userId = string.Format("{0}\\{1}", EnvironmentManager.Instance.LoginNetworkCredential.Domain,
                            EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                        client.SetUserId(userId);
                        client.SetAuthentication(Authentication.Windows);
                        client.SetCredentials(userId, EnvironmentManager.Instance.LoginNetworkCredential.Password);
                    }
                    else
                    {
                        // This is a basic login
                        client.SetUserId(VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                        client.SetAuthentication(Authentication.Basic);
                        client.SetCredentials(VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.UserName,
                                              VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Password);
                    }


                    DirectoryInfo di =
                        new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                                       "LogServiceMsgs"));

                    // Message culture files next to the assembly are uploaded when that folder
                    // exists; otherwise the culture files are trusted as they are.
                    if (di.Exists)
                    {
                        client.UploadCultureFiles(di.FullName, false, false, true);
                    }
                    else
                    {
                        client.TrustCultureFiles();
                    }


                    VideoOS.Log.Log_en_US.EventServer.Alarms temp = new VideoOS.Log.Log_en_US.EventServer.Alarms(client);
                    Interlocked.Exchange(ref _alarmServerLog, temp);
                }
            }
            return _alarmServerLog;
        }

        /// <summary>
        /// Gets the address for the log server
        /// </summary>
        /// <returns>String containing the URL to the log server</returns>
        protected string GetLogServerAddress()
        {
            lock (_lock)
            {
                // The address is cached after the first success. While it stays null, every call
                // queries the configuration again.
                if (_logServerAddress == null)
                {
                    // just in case
                    try
                    {
                        List<VideoOS.Platform.Configuration.ServiceURIInfo> logServerURI = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LogService, _managementServerId);
                        // The first URI of the first registered log service is used; with no
                        // entries the result stays null.
                        if (logServerURI.Count > 0 && logServerURI[0].UriArray.Count > 0)
                        {
                            _logServerAddress = logServerURI[0].UriArray[0];
                        }
                    }
                    catch (CommunicationDRARIVELException)
                    {
                        // ignore
                    }
                }
            }
            return _logServerAddress;
        }

        /// <summary>
        /// Gets the session token that is used for logging messages.
        /// </summary>
        /// <returns>String presenting a token if there is a valid login session otherwise an empty string is returned</returns>
        protected string GetToken()
        {
            // An empty token is returned when there is no cached login for the management server.
            var loginSettings = LoginSettingsCache.GetLoginSettings(_managementServerId);
            if (loginSettings != null)
                return loginSettings.Token;
            return "";
        }
    }
}
