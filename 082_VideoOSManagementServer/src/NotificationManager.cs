namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles events and checks if there is any event rule handling this event.
    /// </summary>
    internal class NotificationManager
    {
        private static NotificationManager _notificationManager = new NotificationManager();

        /// <summary>
        /// Gets the event manager instance.
        /// </summary>
        /// <value>The instance.</value>
        public static NotificationManager Instance
        {
            get
            {
                return _notificationManager;
            }
        }

        /// <summary>
        /// Notify that there is an event that might trigger some rule.
        /// </summary>
        public static void Notify(EventObject eventObject)
        {
            GeminiTrace.Verbose("Event has been recieved for notification: '{0}'.", eventObject.EventTypeName);

            // EnQueue is paired with DeQueue in the finally block, so DeQueue runs even when
            // building, saving or sending fails.
            EnQueue(eventObject);

            try
            {
                // prepare service channel messages
                ServiceChannelNotification serviceChannelNotification = new ServiceChannelNotification(eventObject);

                // Checked before anything is saved, so no notification is stored or sent once a
                // shutdown has been received.
                GeminiHttpApplication.ThrowIfShutdownReceived();

                // save the messages (all subscribers) before sending them
                ServiceChannelNotification.Save();

                // subscribers are notified about all events
                ServiceChannelSubscriber.NotifyAsyncronously(serviceChannelNotification);
            }
            finally
            {
                DeQueue(eventObject);
            }
        }
        private static void EnQueue(EventObject eventObject)
        {
        }

        private static void DeQueue(EventObject eventObject)
        {
        }

        internal static void Shutdown()
        {
        }
    }
}
