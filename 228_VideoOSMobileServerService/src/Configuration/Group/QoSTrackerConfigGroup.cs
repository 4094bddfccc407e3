/*
 * Exposes one configuration section as a named group. The constructor creates the section and
 * makes it the group's only item, so General and Items refer to the same instance.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Server.Service.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    /// <summary>
    /// Groups the video quality tracker's settings under the name "QoSTracker".
    /// </summary>
    public class QoSTrackerConfigGroup : IConfigGroup
    {
        public QoSTrackerSection General { get; private set; }

        public QoSTrackerConfigGroup()
        {
            General = new QoSTrackerSection();
            // General must be assigned before the list is built, or the list would hold null
            // instead of the created section.
            Items = new List<IConfigSection> { General };
        }

        public List<IConfigSection> Items { get; private set; }
        public string GroupName => "QoSTracker";
    }
}
