namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Posts platform messages when an item changes. When a user is deleted, it also starts
    /// removing that user from alarm definitions.
    /// </summary>
    internal sealed class DrarivelItemChangeNotifier
    {
        private readonly VideoOS.Event.Server.Server _server;
        private readonly VideoOS.Diagnostics.Logging.ILog _logger;
        public const string DrarivelKindChangedIndication = "Server.DrarivelKindChangedIndication";
        /// <summary>
        /// The changeType value that means the item was deleted.
        /// </summary>
        private const int DrarivelItemChangedDeletedValue = 2;
        public DrarivelItemChangeNotifier(VideoOS.Event.Server.Server server, VideoOS.Diagnostics.Logging.ILog logger)
        {
            _server = server;
            _logger = logger;
        }

        public static void DrarivelItemPositionChanged(VideoOS.Platform.FQID fqid, VideoOS.Platform.PositioningInformation newPosition)
        {
            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.DrarivelItemPositionChangedIndication", fqid, newPosition));
        }

        public void DrarivelItemChanged(VideoOS.Platform.FQID fqid, int changeType)
        {
            // A null fqid is rejected before anything is posted, so no partial notification goes
            // out.
            if (fqid == null)
            {
                throw new System.ArgumentNullException("fqid");
            }
            // Two messages are posted for each change: the full item change, then a kind-only
            // message for listeners that track kinds.
            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.DrarivelItemChangedIndication", fqid, changeType));
            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(DrarivelKindChangedIndication) { Data = fqid.Kind });
            // The cleanup runs only for deleted items of Kind.User. Other kinds and other change
            // types only get the messages above.
            if (changeType == DrarivelItemChangedDeletedValue && fqid.Kind == VideoOS.Platform.Kind.User)
            {
                // The task is not awaited, so DrarivelItemChanged returns before the removal finishes.
                // Failures are only logged, by the continuation.
                RemoveBasicUserFromAlarmDefinitionAsync(fqid.ObjectIdString);
            }
        }

        private System.Threading.Tasks.Task RemoveBasicUserFromAlarmDefinitionAsync(string receivedUser)
        {
            // Runs the removal on the task factory's default scheduler, off the calling thread.
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                _server.ConfigAlarmManager.RemoveBasicUserFromAlarmDefinition(receivedUser);
            }).ContinueWith(result =>
            {
                // Faults are observed and logged here. A successful run logs nothing.
                if (result.IsFaulted)
                {
                    // result.Exception is an AggregateException, so its Message may not contain
                    // the inner error's text.
                    _logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Could not remove user from assigned Alarm definitions:'{0}'", result.Exception.Message));
                }
            });
        }
    }
}
