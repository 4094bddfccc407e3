using System;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// A line that a notification source reports: the item (alarm, event, access control unit) it comes from.
    /// </summary>
    internal class NotificationSourceLine
    {
        public Guid SourceId { get; set; }
    }

    internal class NotificationSourceEventArgs : EventArgs
    {
        public NotificationSourceLine Line { get; set; }
    }

    /// <summary>
    /// A source of notification lines (INotificationSourceFactory makes one for each source type); the
    /// subscribers of INotificationSourceProvider.MakeSubscription get its lines.
    /// </summary>
    internal abstract class BaseNotificationSource
    {
        public event EventHandler<NotificationSourceEventArgs> NewLine;

        protected void OnNewLine(NotificationSourceLine line)
        {
            NewLine?.Invoke(this, new NotificationSourceEventArgs { Line = line });
        }
    }
}
