using System;
using System.Collections.Generic;
using VideoOS.Mobile.Server.Service.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    /// <summary>
    /// Groups the HTTP video channel's settings under the name "HttpVideoChannel": how long a pull
    /// request waits for a frame (1 second, as a client's next-frame request waits), the response
    /// settings, and the rule ("DisableWatchdogRule") whose video parameters keep a channel from
    /// expiring.
    /// </summary>
    public class HttpVideoChannelConfigGroup : IConfigGroup
    {
        public TimeoutConfig PullFrameTimeout { get; private set; }

        public HttpVideoChannelSettingsSection Settings { get; private set; }

        public List<DisableWatchdogRuleConfig> Rules { get; private set; }

        public HttpVideoChannelConfigGroup()
        {
            PullFrameTimeout = new TimeoutConfig(TimeSpan.FromSeconds(1), "PullFrameTimeout");
            Settings = new HttpVideoChannelSettingsSection();
            Rules = new List<DisableWatchdogRuleConfig> { new DisableWatchdogRuleConfig("DisableWatchdogRule") };
            Items = new List<IConfigSection> { PullFrameTimeout, Settings };
            Items.AddRange(Rules);
        }

        public List<IConfigSection> Items { get; private set; }
        public string GroupName => "HttpVideoChannel";
    }
}
