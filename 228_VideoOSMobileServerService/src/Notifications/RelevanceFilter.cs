using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Decides whether a line of a notification source concerns a device's user.
    /// </summary>
    internal abstract class RelevanceFilter
    {
        protected RelevanceFilter(NotificationSourceTypesHelper.NotificationSourceType sourceEvent, NotifiedDevice device)
        {
            SourceEvent = sourceEvent;
            Device = device;
        }

        public NotificationSourceTypesHelper.NotificationSourceType SourceEvent { get; }

        public NotifiedDevice Device { get; }

        public abstract bool Check(NotificationSourceLine sourceLine);
    }
}
