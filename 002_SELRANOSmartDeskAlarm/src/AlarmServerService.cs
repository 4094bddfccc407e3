using SELRANO.SmartDesk.Alarm.Logging;
using SELRANO.SmartDesk.Alarm.Util;
using System;
using System.Diagnostics;
using System.Text;
using System.Timers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace SELRANO.SmartDesk.Alarm
{
    /// <summary>
    /// Wraps the DRARIVEL message channel of the master site and turns alarm and registration messages
    /// into plain .NET events.
    /// </summary>
    public class AlarmServerService
    {
        /// <summary>
        /// Raised by AlarmChangedHandler with the ChangedAlarmData as the sender, so a subscriber
        /// must cast sender to read the change; the EventArgs it gets is always empty.
        /// </summary>
        public event EventHandler AlarmStatusChangedEvent;
        /// <summary>
        /// Raised from sendNewAlarmMessage with the Alarm object as the sender, and only for
        /// new-alarm messages whose payload is an Alarm with an EventHeader.
        /// </summary>
        public event EventHandler NewAlarmEvent;
        /// <summary>
        /// Raised once by Start with this instance as sender, and again with a null sender for each
        /// registration request message; it is invoked without a null check, so a handler must be
        /// attached before Start.
        /// </summary>
        public event EventHandler LicenseMessageRequestReceived;
        /// <summary>
        /// The sender is either the RegistrationData of a reply meant for this process, or a
        /// "hostname:port" string when the channel is found disconnected, so handlers have to tell
        /// the two apart by type.
        /// </summary>
        public event EventHandler LicenseMessageResponseReceived;

        /// <summary>
        /// Shared instance, created on the first call to Instance and returned on every later call.
        /// </summary>
        private static AlarmServerService AlarmServerServiceInstance;

        /// <summary>
        /// Assigned only in startMessagingCommunication; Stop and all handlers read it, so Start
        /// must run before Stop.
        /// </summary>
        private MessageCommunication _messageCommunication;

        /// <summary>
        /// Each of these four fields holds the token returned by RegisterCommunicationFilter, which
        /// cleanUpMessageCommunication hands back to UnRegisterCommunicationFilter to detach the
        /// matching handler.
        /// </summary>
        private object _eventReceiverNewAlarm;
        private object _eventRecieverAlarmChanged;
        private object _eventRecieverLicenseRequestReceived;
        private object _eventRecieverLicenseResponseReceived;


        public static AlarmServerService Instance()
        {
            if (AlarmServerServiceInstance == null)
            {
                AlarmServerServiceInstance = new AlarmServerService();
            }

            return AlarmServerServiceInstance;
        }

        /// <summary>
        /// Private so the class can only be obtained through Instance.
        /// </summary>
        private AlarmServerService()
        {

        }


        /// <summary>
        /// The channel and its filters are set up first, so a reply to whatever the request
        /// handlers send can already be received when the event fires.
        /// </summary>
        public void Start()
        {
            startMessagingCommunication();
            LicenseMessageRequestReceived(this, new EventArgs());

        }

        /// <summary>
        /// Only a change to disconnected has an effect: the host is logged and
        /// LicenseMessageResponseReceived is raised with a sender of the form "hostname:port" built
        /// from the channel's ServerId.
        /// </summary>
        private void _messageCommunication_ConnectionStateChangedEvent(object sender, EventArgs e)
        {
            Logging.Logging.getLoggingInstance(true).printOut("Message Communication changed to  " + _messageCommunication.IsConnected.ToString(), false);
            if (!_messageCommunication.IsConnected)
            {
                Logging.Logging.getLoggingInstance(true).printOut("Message Communication to " + _messageCommunication.ServerId.ServerHostname.ToString() + " could not been established! \nPlease check Firewall rules for Message Communication Port 22333! ", false);
                Logging.Logging.getLoggingInstance(true).printOut("Message Communication cleaned up... restarting!", false);
                LicenseMessageResponseReceived(_messageCommunication.ServerId.ServerHostname + ":" + _messageCommunication.ServerId.Serverport.ToString(), new EventArgs());
            }
        }

        public void Stop()
        {
            cleanUpMessageCommunication();
        }


        /// <summary>
        /// Starts the message manager for the master site's server, takes its channel and registers
        /// one handler per communication id: new alarms, changed alarms, registration responses and
        /// registration requests.
        /// </summary>
        private void startMessagingCommunication()
        {
            VideoOS.Platform.Messaging.MessageCommunicationManager.Start(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId);
            _messageCommunication = VideoOS.Platform.Messaging.MessageCommunicationManager.Get(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId);
            _messageCommunication.ConnectionStateChangedEvent += new EventHandler(_messageCommunication_ConnectionStateChangedEvent);

            _eventReceiverNewAlarm = _messageCommunication.RegisterCommunicationFilter(
                 new MessageReceiver(NewAlarmHandler),
                 new CommunicationIdFilter("Server.NewAlarmIndication"));

            _eventRecieverAlarmChanged = _messageCommunication.RegisterCommunicationFilter(
                  new MessageReceiver(AlarmChangedHandler),
                  new CommunicationIdFilter("Server.ChangedAlarmIndication"));

            _eventRecieverLicenseResponseReceived = _messageCommunication.RegisterCommunicationFilter(
                new MessageReceiver(LicenseResponseReceivedHandler),
                new CommunicationIdFilter(SmartDeskMessaging.RegistrationResponseMessage));

            _eventRecieverLicenseRequestReceived = _messageCommunication.RegisterCommunicationFilter(
                new MessageReceiver(LicenseRequestReceivedHandler),
                new CommunicationIdFilter(SmartDeskMessaging.RegistrationRequestMessage));

            // When the channel is not up yet, a 5000 ms timer rechecks it once instead of
            // reporting failure at once.
            if (!_messageCommunication.IsConnected)
            {
                Logging.Logging.getLoggingInstance(true).printOut("Message Communication to " + _messageCommunication.ServerId.ServerHostname.ToString() + " is restoring in a few seconds! \nStarting timer! ", false);
                // The timer is kept only as a local; msgTimer_Elapsed stops it on its first tick,
                // so the check runs a single time.
                var msgTimer = new System.Timers.Timer(5000);
                msgTimer.Elapsed += msgTimer_Elapsed;
                msgTimer.Start();
            }
            else
            {
                Logging.Logging.getLoggingInstance(true).printOut("Reconnected...", false);
            }

        }

        /// <summary>
        /// Runs on a timer thread; it stops the timer through sender and then reports a still-down
        /// channel the same way as the connection-state handler.
        /// </summary>
        private void msgTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer).Stop();
            if (!_messageCommunication.IsConnected)
            {
                Logging.Logging.getLoggingInstance(true).printOut("Message Communication to " + _messageCommunication.ServerId.ServerHostname.ToString() + " could not been established! \nPlease check Firewall rules for Message Communicatin Port 22333! ", false);
                Logging.Logging.getLoggingInstance(true).printOut("Message Communication cleaned up... restarting!", false);
                LicenseMessageResponseReceived(_messageCommunication.ServerId.ServerHostname + ":" + _messageCommunication.ServerId.Serverport.ToString(), new EventArgs());
            }
        }

        private void cleanUpMessageCommunication()
        {
            // A new delegate still removes the earlier subscription because delegates compare
            // equal when their target and method match.
            _messageCommunication.ConnectionStateChangedEvent -= new EventHandler(_messageCommunication_ConnectionStateChangedEvent);
            _messageCommunication.UnRegisterCommunicationFilter(_eventReceiverNewAlarm);
            _messageCommunication.UnRegisterCommunicationFilter(_eventRecieverAlarmChanged);
            _messageCommunication.UnRegisterCommunicationFilter(_eventRecieverLicenseRequestReceived);
            _messageCommunication.UnRegisterCommunicationFilter(_eventRecieverLicenseResponseReceived);
        }

        /// <summary>
        /// The message content is ignored; any registration request only raises the event.
        /// </summary>
        private object LicenseRequestReceivedHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            LicenseMessageRequestReceived(null, new EventArgs());
            return null;
        }

        private object LicenseResponseReceivedHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // Only a reply whose RegistrationData.ProcessId matches this process's id is passed
            // on, so several clients on one server each receive only their own response.
            if (Process.GetCurrentProcess().Id == (message.Data as SmartDeskMessaging.RegistrationData).ProcessId)
            {
                LicenseMessageResponseReceived(message.Data, new EventArgs());
            }
            return null;
        }

        /// <summary>
        /// Passes the whole message, not just its Data, on to sendNewAlarmMessage, which unpacks it
        /// again.
        /// </summary>
        private object NewAlarmHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            if (message.Data is VideoOS.Platform.Data.Alarm)
            {
                if (((VideoOS.Platform.Data.Alarm)message.Data).EventHeader != null)
                {
                    sendNewAlarmMessage(message);
                }
            }

            return null;
        }



        private object AlarmChangedHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            if (message.Data is VideoOS.Platform.Messaging.ChangedAlarmData)
            {
                VideoOS.Platform.Messaging.ChangedAlarmData data = message.Data as VideoOS.Platform.Messaging.ChangedAlarmData;

                // Subscribers are notified before sendAlarmChangedMessage runs.
                if (AlarmStatusChangedEvent != null)
                    AlarmStatusChangedEvent(data, new EventArgs());

                sendAlarmChangedMessage(data);
            }

            return null;
        }


        private void sendAlarmChangedMessage(ChangedAlarmData data)
        {
            // A change carries only the alarm id as its data, marked with "REFRESH" and isNewAlarm
            // false.
            updateAlarm(false, "REFRESH", data.AlarmId.ToString());

        }

        private void sendNewAlarmMessage(object data)
        {
            // The parameter is typed object, so the message type, the Alarm payload and its header
            // are checked again here.
            VideoOS.Platform.Messaging.Message message = data as VideoOS.Platform.Messaging.Message;
            StringBuilder stringBuilder = new StringBuilder();
            if (message.Data != null && message.Data is VideoOS.Platform.Data.Alarm)
            {
                VideoOS.Platform.Data.Alarm alarm = message.Data as VideoOS.Platform.Data.Alarm;
                if (alarm.EventHeader != null)
                {
                    EventHeader eventHeader = alarm.EventHeader;

                    // For example, an alarm with id X, source S and name N gives
                    // "alarmid=X&date=<local timestamp>&sourcename=S&name=N", with the timestamp
                    // converted to local time before formatting.
                    stringBuilder.Append("alarmid=" + eventHeader.ID.ToString());
                    stringBuilder.Append("&date=" + eventHeader.Timestamp.ToLocalTime().ToString());
                    stringBuilder.Append("&sourcename=" + alarm.EventHeader.Source.Name);
                    stringBuilder.Append("&name=" + alarm.EventHeader.Name);


                }

                if (NewAlarmEvent != null)
                    NewAlarmEvent(alarm, new EventArgs());

                // Passes the header's Message text together with the query string built above.
                updateAlarm(true, alarm.EventHeader.Message, stringBuilder.ToString());


            }
        }

        /// <summary>
        /// Both callers discard the result; the flag separates a new-alarm call (true, with the
        /// query string) from a change call (false, with "REFRESH" and the alarm id).
        /// </summary>
        private string updateAlarm(bool isNewAlarm, string message, string data)
        {
            return "Hello Alarm";
        }
    }
}
