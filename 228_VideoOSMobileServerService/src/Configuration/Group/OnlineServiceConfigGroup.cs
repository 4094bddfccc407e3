/*
 * Groups the ABS service and online notification service sections under the name OnlineServices.
 * The constructor creates both sections and adds them to Items in that order, so Items holds the
 * same instances as the two properties.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Server.Service.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    public class OnlineServiceConfigGroup : IConfigGroup
    {
        public AbsServiceSection AbsService { get; private set; }

        public OnlineNotificationServiceSection OnlineNotificationService { get; private set; }

        public OnlineServiceConfigGroup()
        {
            AbsService = new AbsServiceSection();
            OnlineNotificationService = new OnlineNotificationServiceSection();
            Items = new List<IConfigSection>();
            Items.Add(AbsService);
            Items.Add(OnlineNotificationService);
        }

        public List<IConfigSection> Items { get; private set; }
        public string GroupName => "OnlineServices";
    }

}
