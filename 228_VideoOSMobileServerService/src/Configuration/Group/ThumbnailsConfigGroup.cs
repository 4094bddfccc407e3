using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    /// <summary>
    /// Groups the thumbnail settings under the name "Thumbnails": how long a camera's thumbnail stays
    /// valid (30 minutes unless the file says otherwise).
    /// </summary>
    public class ThumbnailsConfigGroup : IConfigGroup
    {
        public TimeoutConfig Timeout { get; private set; }

        public ThumbnailsConfigGroup()
        {
            Timeout = new TimeoutConfig(TimeSpan.FromMinutes(30));
            Items = new List<IConfigSection> { Timeout };
        }

        public List<IConfigSection> Items { get; private set; }
        public string GroupName => "Thumbnails";
    }
}
