namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The <c>WorkSpaceNotification</c> contains information about notifications on the Smart Client
    /// workspace. Use the <see cref="VideoOS.Platform.Client.IWorkSpaceToolbarPlaceHolder"/> interface's
    /// <see cref="VideoOS.Platform.Client.IWorkSpaceToolbarPlaceHolder.SetWorkSpaceNotification"/> to show a notification.
    /// </summary>
    public class WorkSpaceNotification
    {
        /// <summary>
        /// Constructor of the workspace notification.
        /// </summary>
        /// <param name="severity">Severity of the notifications.</param>
        /// <param name="count">The count of notifications.</param>
        /// <param name="text">The text describing the notifications.</param>
        public WorkSpaceNotification(int severity, int count, string text)
        {
            // Severity is not checked against the SEVERITY_ constants below, and count and text
            // are stored as given, including zero, negative or null.
            Severity = severity;
            Count = count;
            Text = text;
        }
        /// <summary>
        /// The severity of the notifications.
        /// </summary>
        public int Severity { get; private set; }
        /// <summary>
        /// The count of notifications.
        /// </summary>
        public int Count { get; private set; }
        /// <summary>
        /// The text about the notification.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Severity of a notification - low.
        /// </summary>
        public static readonly int SEVERITY_LOW = 0;
        /// <summary>
        /// Severity of a notification - medium.
        /// </summary>
        public static readonly int SEVERITY_MEDIUM = 1;
        /// <summary>
        /// Severity of a notification - high.
        /// </summary>
        public static readonly int SEVERITY_HIGH = 2;
    }
}
