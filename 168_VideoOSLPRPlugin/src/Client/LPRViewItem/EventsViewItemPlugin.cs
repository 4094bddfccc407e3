using System;
using VideoOS.LPR.ClientResources;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    /// <summary>
    /// The events half of the LPR view item: the LPR view item places it in its own view control,
    /// with the view item's instance id as the "LPRViewItemInstanceId" property, so it is not
    /// offered on its own.
    /// </summary>
    public class EventsViewItemPlugin : ViewItemPlugin
    {
        public override Guid Id => Constants.LPRViewItemEventsViewItemPluginId;

        public override string Name => ClientStrings.LPRViewItemTitle;

        public override bool HideSetupItem => true;

        public override void Init()
        {
        }

        public override void Close()
        {
        }

        public override ViewItemManager GenerateViewItemManager()
        {
            return new EventsViewItemManager();
        }
    }

    internal class EventsViewItemManager : ViewItemManager
    {
        public EventsViewItemManager() : base("EventsViewItemManager")
        {
        }

        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            return new EventsViewItemUserControl(GetProperty("LPRViewItemInstanceId"));
        }
    }
}
