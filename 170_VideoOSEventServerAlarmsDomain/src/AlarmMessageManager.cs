/*
 * Subscribes to the platform's Server.NewAlarmCommand messages and hands each Alarm they carry to
 * an IAlarmProcessor. Start registers the receiver and keeps the returned handle, and Stop
 * unregisters with that handle and clears it.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;

namespace VideoOS.EventServer.Alarms.Domain
{
    public sealed class AlarmMessageManager
    {
        private readonly IAlarmProcessor _alarmProcessor;
        private object _subscriptionObject;

        public AlarmMessageManager(IAlarmProcessor alarmProcessor)
        {
            _alarmProcessor = alarmProcessor ?? throw new ArgumentNullException(nameof(alarmProcessor));
        }

        public void Start()
        {
            // Repeated Start calls return early, so only one receiver is registered at a time.
            if (_subscriptionObject != null) return;
            _subscriptionObject = EnvironmentManager.Instance.RegisterReceiver(NewAlarmCommandHandler, new MessageIdFilter("Server.NewAlarmCommand"));
        }

        public void Stop()
        {
            if (_subscriptionObject == null) return;
            EnvironmentManager.Instance.UnRegisterReceiver(_subscriptionObject);
            _subscriptionObject = null;
        }

        private object NewAlarmCommandHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                // A payload that is not an Alarm, including null Data, becomes an exception, so it
                // reaches the same handler as processing failures.
                if (!(message.Data is Platform.Data.Alarm alarm)) 
                    throw new ArgumentException("Message Data not set to an instance of Alarm.");

                _alarmProcessor.Process(alarm);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("NewAlarmCommandHandler", ex);
            }
            // The telemetry event is sent whether processing succeeded or failed, because
            // exceptions are caught above.
            new TrackEventData("Server.NewAlarmCommand", false, null).Send(false);
            return null;
        }
    }
}
