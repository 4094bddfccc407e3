/*
 * Adds Initialize and MakeSubscription to IControl. MakeSubscription takes one source type, a
 * handler for its NotificationSourceEventArgs and a canSubscribe flag.
 */
using System;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    internal interface INotificationSourceProvider : IControl
    {
        void Initialize();
        void MakeSubscription(NotificationSourceTypesHelper.NotificationSourceType eventType, EventHandler<NotificationSourceEventArgs> handler, bool canSubscribe);
    }
}
