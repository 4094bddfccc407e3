using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// Group of Server settings config sections
    /// </summary>
    public class ServerSettingsConfigGroup : IConfigGroup
    {
        /// <summary> IdentificationConfig </summary>
        public IdentificationConfig Identification { get; private set; }

        /// <summary> TrayControllerInterfaceConfig </summary>
        public TrayControllerInterfaceConfig TrayControllerInterface { get; private set; }

        /// <summary> ServerSettings MediaProcessingConfig </summary>
        public MediaProcessingConfig MediaProcessing { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerSettingsConfigGroup()
        {
            // The defaults here stand until the config file supplies values.
            Identification = new IdentificationConfig(Guid.Empty);
            TrayControllerInterface = new TrayControllerInterfaceConfig(8000u);
            MediaProcessing = new MediaProcessingConfig("Auto");
            // MediaProcessing is a section of the shared library, so it is read through
            // ServerSettingsExtConfigGroup, whose Items hold that library's sections.
            Items = new List<IConfigSection>();
            Items.Add(Identification);
            Items.Add(TrayControllerInterface);
        }

        /// <summary>
        /// All the sections within this group
        /// </summary>
        public List<IConfigSection> Items { get; private set; }

        /// <summary>
        /// The name of this group
        /// </summary>
        public string GroupName
        {
            // The group name is matched as written, so changing its spelling changes which config
            // group is read.
            get { return "ServerSetings"; }
        }
    }
}
