/*
 * Creates a BaseNotificationSource for one NotificationSourceTypesHelper source type.
 */
using VideoOS.EventServer.Communication;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    internal interface INotificationSourceFactory
    {
        BaseNotificationSource CreateNotificationSource(NotificationSourceTypesHelper.NotificationSourceType sourceType);
    }
}
