/*
 * Bundles the server's identification, media processing and toolkit timeout sections and lists
 * them in Items in that order. They start with defaults: an empty service id, "Auto" decoding mode
 * and five seconds.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Configuration.Group
{
    public class ServerSettingsConfigGroup : IConfigGroup
    {
        public IdentificationConfig Identification
        { get; private set; }

        public MediaProcessingConfig MediaProcessing { get; private set; }

        public TimeoutConfig ToolkitConnectionTimeout { get; private set; }

        public ServerSettingsConfigGroup()
        {
            // Guid.Empty is kept unless InitFromCollection on this section succeeds in reading a
            // ServiceId.
            Identification = new IdentificationConfig(Guid.Empty);
            MediaProcessing = new MediaProcessingConfig("Auto");
            // Five seconds here, against two seconds for the management server timeouts.
            ToolkitConnectionTimeout = new TimeoutConfig(TimeSpan.FromSeconds(5), "ToolkitConnectionTimeout");

            Items = new List<IConfigSection>() 
            { 
                Identification,
                MediaProcessing,
                ToolkitConnectionTimeout
            };
        }

        #region IConfigGroup Members

        public List<IConfigSection> Items { get; private set; }

        public string GroupName
        {
            get { return "ServerSetings"; }
        }

        #endregion
    }
}
